using WELBEZA.Business.Entities;

namespace WELBEZA.Interfaces
{
    public interface IFIAnswerDataService : IDataRepository
    {
        void Create(FollowingInstruction FIInfo);
    }
}
