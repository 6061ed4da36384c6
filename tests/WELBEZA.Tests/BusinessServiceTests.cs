using WELBEZA.Business;
using WELBEZA.Business.Entities;
using WELBEZA.Data.EntityFramework.DataServices;
using Xunit;

namespace WELBEZA.Tests
{
    /// <summary>
    /// Each service rejects an entity whose required fields are left at their defaults, and reports
    /// every missing field, not just the first.
    /// </summary>
    public class BusinessServiceTests
    {
        [Fact]
        public void CreateWithEmptyRequiredFieldsFailsWithTheRulesMessages()
        {
            TransactionalInformation transaction;

            new UserBusinessService(new UserDataService()).Create(new UserDevice(), out transaction);
            Assert.False(transaction.ReturnStatus);
            // Assert.Equal on arrays compares element by element, so the order of the rule
            // messages is part of what is tested.
            Assert.Equal(new[] { "Session Id is required.", "Device Name is required." }, transaction.ReturnMessage);

            new DWINFOBusinessService(new DWINFOAnswerDataService()).Create(new DWINFO(), out transaction);
            Assert.False(transaction.ReturnStatus);
            // An ItemType or QuestionNumber of 0 counts as not provided.
            Assert.Equal(new[] { "Please provide item type.", "Please provide question number." }, transaction.ReturnMessage);

            new FIBusinessService(new FIAnswerDataService()).Create(new FollowingInstruction(), out transaction);
            Assert.False(transaction.ReturnStatus);
            Assert.Equal(new[] { "Please provide item type.", "Please provide question number." }, transaction.ReturnMessage);
        }
    }
}
