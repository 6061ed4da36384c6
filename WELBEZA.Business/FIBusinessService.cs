/*
 * Persists a FollowingInstruction through the FI answer data service once FIBusinessRules accepts
 * it, and reports the result in an out TransactionalInformation. The data service calls run as
 * session, transaction, create, commit, and CloseSession runs in the finally block on every exit.
 * Exceptions from validation or storage are caught, so callers check ReturnStatus and
 * ReturnMessage instead.
 */
using System.Collections.Generic;
using WELBEZA.Business.Common;
using WELBEZA.Business.Entities;
using WELBEZA.Interfaces;
using FluentValidation.Results;

namespace WELBEZA.Business
{
    public class FIBusinessService
    {
        private IFIAnswerDataService _dataService;

        public FIBusinessService(IFIAnswerDataService dataService)
        {
            _dataService = dataService;
        }

        public FollowingInstruction Create(FollowingInstruction FIInfo, out TransactionalInformation transaction)
        {
            transaction = new TransactionalInformation();

            try
            {
                var validator = new FIBusinessRules();

                var results = validator.Validate(FIInfo);

                var isvalid = results.IsValid;
                IList<ValidationFailure> failures = results.Errors;

                // Validation failures skip the data service calls and return FIInfo unchanged,
                // with the out value rebuilt from the failure list.
                if (!isvalid)
                {
                    transaction = ValidationErrors.PopulateValidationErrors(failures);
                    return FIInfo;
                }

                _dataService.CreateSession();
                _dataService.BeginTransaction();

                _dataService.Create(FIInfo);

                _dataService.CommitTransaction(true);
                transaction.ReturnStatus = true;
                transaction.ReturnMessage.Add("Successfully created.");
            }
            catch (System.Exception ex)
            {
                var msg = ex.Message;
                transaction.ReturnMessage.Add(msg);
                // The status is set to false after any exception, including one thrown by the
                // commit.
                transaction.ReturnStatus = false;
            }
            finally
            {
                _dataService.CloseSession();
            }
            return FIInfo;
        }
    }
}
