/*
 * Entity Framework context that exposes the user device table and two answer tables, and binds
 * each entity to an explicit dbo table name when the model is built.
 */
using WELBEZA.Business.Entities;
using System.Data.Entity;

namespace WELBEZA.Data.EntityFramework
{
    /// <summary>
    /// 系統資料表
    /// </summary>
    public class CEBDBContext : DbContext
    {
        /// <summary>
        /// 使用者資料
        /// </summary>
        public DbSet<UserDevice> UserDevices { get; set; }

        /// <summary>
        /// 對應體驗專員答案資料庫dbset
        /// </summary>
        public DbSet<DWINFO> DWINFO { get; set; }

        /// <summary>
        /// 對應公職人員答案資料庫dbset
        /// </summary>
        public DbSet<FollowingInstruction> FollowingInstruction { get; set; }

        /// <summary>
        /// 實作啟用生成資料表的對應名稱設置
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Base setup runs first; the ToTable calls after it fix each table name so it does not
            // follow the default pluralized naming convention.
            base.OnModelCreating(modelBuilder);
            modelBuilder.Entity<UserDevice>().ToTable("dbo.UserDevices");
            //生成對應表格名稱DWINFO
            modelBuilder.Entity<DWINFO>().ToTable("dbo.DWINFO");
            //生成對應表格名稱FollowingInstruction
            modelBuilder.Entity<FollowingInstruction>().ToTable("dbo.FollowingInstruction");
        }
    }
}
