using System;

namespace WELBEZA.Business.Entities
{
    /// <summary>
    /// One answer's columns of an answer report
    /// </summary>
    public class Question
    {
        #region Properties
        public bool Question_IsCorrect { get; set; }
        public string Question_Response { get; set; }
        public TimeSpan Question_Time { get; set; }
        #endregion
    }
}
