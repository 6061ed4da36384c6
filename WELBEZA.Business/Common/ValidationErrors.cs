using System.Collections.Generic;
using FluentValidation.Results;

namespace WELBEZA.Business.Common
{
    public static class ValidationErrors
    {
        /// <summary>
        /// Failed transaction holding each validation failure's message
        /// </summary>
        public static TransactionalInformation PopulateValidationErrors(IList<ValidationFailure> failures)
        {
            TransactionalInformation transaction = new TransactionalInformation();
            foreach (ValidationFailure failure in failures)
            {
                transaction.ReturnMessage.Add(failure.ErrorMessage);
            }
            transaction.ReturnStatus = false;
            return transaction;
        }
    }
}
