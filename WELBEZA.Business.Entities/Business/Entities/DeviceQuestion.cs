using System;
using System.Collections.Generic;

namespace WELBEZA.Business.Entities
{
    /// <summary>
    /// One device's row of an answer report
    /// </summary>
    public class DeviceQuestion
    {
        #region Properties
        public string DeviceType { get; set; }
        public string UniqueID { get; set; }
        public int TotalCorrect { get; set; }
        public int TotalIncorrect { get; set; }
        public TimeSpan TotalTime { get; set; }
        public List<Question> Questions { get; set; }
        #endregion
    }
}
