using System.Collections.Generic;

namespace WELBEZA.Business
{
    /// <summary>
    /// Outcome of a business service call
    /// </summary>
    public class TransactionalInformation
    {
        #region Properties
        public bool ReturnStatus { get; set; }
        public List<string> ReturnMessage { get; set; }
        #endregion

        #region Constructors
        public TransactionalInformation()
        {
            ReturnMessage = new List<string>();
        }
        #endregion
    }
}
