namespace WELBEZA.WebAPI.Models
{
    /// <summary>
    /// Represents user view model class
    /// </summary>
    public class UserViewModel
    {
        #region Properties

        /// <summary>
        /// field of type string
        /// </summary>
        public string SessionId { get; set; }

        /// <summary>
        /// field od type string
        /// </summary>
        public string DeviceName { get; set; }

        #endregion Properties
    }
}
