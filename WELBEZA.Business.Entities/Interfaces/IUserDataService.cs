using WELBEZA.Business.Entities;

namespace WELBEZA.Interfaces
{
    public interface IUserDataService : IDataRepository
    {
        void Create(UserDevice user);
    }
}
