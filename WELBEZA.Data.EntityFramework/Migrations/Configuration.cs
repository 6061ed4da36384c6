/*
 * Code First migration settings for CEBDBContext: schema changes come only from explicit
 * migrations, and Seed adds no initial data.
 */
using System.Data.Entity.Migrations;

namespace WELBEZA.Data.EntityFramework.Migrations
{
    internal sealed class Configuration : DbMigrationsConfiguration<CEBDBContext>
    {
        /// <summary>
        /// 啟動遷移
        /// </summary>
        public Configuration()
        {
             // With automatic migrations off, a model change needs an added migration before
             // Update-Database can apply it.
             AutomaticMigrationsEnabled = false;
        }

        //Seed 對方法會用於 Update-Database 命令。可藉此新增初使資料至資料庫
        protected override void Seed(CEBDBContext context)
        {
        }
    }
}
