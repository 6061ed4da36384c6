/*
 * Entity for a device session, keyed by a string SessionId, that holds DWINFO and
 * FollowingInstruction records in navigation collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace WELBEZA.Business.Entities
{
    public class UserDevice
    {
        #region Members
        /// <summary>
        /// SessionId is the primary key that DWINFO.User_SessionId refers to.
        /// </summary>
        [Key]
        public string SessionId { get; set; }
        public string DeviceName { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
        public ICollection<DWINFO> DWINFOs { get; set; }
        public ICollection<FollowingInstruction> FollowingInstructions { get; set; }
        #endregion
        #region Constructors

        public UserDevice()
        {

        }
        #endregion
    }
}
