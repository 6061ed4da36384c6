/*
 * Entity record for an answer to a numbered question, with whether it was right, how long it took
 * and timestamps, tied to one UserDevice through the string key User_SessionId.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELBEZA.Business.Entities
{
    public class DWINFO
    {
        #region Properties
        /// <summary>
        /// The database generates Id when the row is inserted.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid Id { get; set; }
        public int ItemType { get; set; }
        public int QuestionNumber { get; set; }
        public string Answer { get; set; }
        public bool IsRight { get; set; }
        public TimeSpan Duration { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }

        /// <summary>
        /// User is loaded through User_SessionId, which must match a UserDevice.SessionId.
        /// </summary>
        [ForeignKey("User_SessionId")]
        public UserDevice User { get; set; }
        public string User_SessionId { get; set; }

        #endregion

        #region Constructors
        public DWINFO()
        {

        }
        #endregion
    }
}
