/*
 * Saves a DWINFO through the answer data service after checking it with DWINFOBusinessRules, and
 * reports the outcome through a TransactionalInformation out parameter rather than by throwing.
 * Storage is touched only after validation passes, and then in a fixed order: open the session,
 * begin the transaction, create, commit. Any exception becomes a failed status that carries its
 * message.
 */
using System.Collections.Generic;
using WELBEZA.Business.Common;
using WELBEZA.Business.Entities;
using WELBEZA.Interfaces;
using FluentValidation.Results;

namespace WELBEZA.Business
{
    public class DWINFOBusinessService
    {
        private IDWINFOAnswerDataService _answerDataService;

        public DWINFOBusinessService(IDWINFOAnswerDataService answerDataService)
        {
            _answerDataService = answerDataService;
        }

        public DWINFO Create(DWINFO dwinfo, out TransactionalInformation transaction)
        {
            transaction = new TransactionalInformation();

            try
            {
                var validator = new DWINFOBusinessRules();

                var results = validator.Validate(dwinfo);

                var isvalid = results.IsValid;
                IList<ValidationFailure> failures = results.Errors;

                // Invalid input replaces the out value with one built from the failures and
                // returns the item unsaved, and CloseSession in the finally block still runs.
                if (!isvalid)
                {
                    transaction = ValidationErrors.PopulateValidationErrors(failures);
                    return dwinfo;
                }

                _answerDataService.CreateSession();
                _answerDataService.BeginTransaction();

                _answerDataService.Create(dwinfo);

                _answerDataService.CommitTransaction(true);
                // Success is reported only once the commit has returned.
                transaction.ReturnStatus = true;
                transaction.ReturnMessage.Add("Successfully created.");
            }
            catch (System.Exception ex)
            {
                var msg = ex.Message;
                transaction.ReturnMessage.Add(msg);
                transaction.ReturnStatus = false;
            }
            finally
            {
                _answerDataService.CloseSession();
            }
            return dwinfo;
        }
    }
}
