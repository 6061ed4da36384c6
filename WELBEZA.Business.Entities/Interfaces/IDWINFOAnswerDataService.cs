using WELBEZA.Business.Entities;

namespace WELBEZA.Interfaces
{
    public interface IDWINFOAnswerDataService : IDataRepository
    {
        void Create(DWINFO dwinfo);
    }
}
