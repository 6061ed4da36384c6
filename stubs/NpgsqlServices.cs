// Stand-in for an Entity Framework 6 provider for PostgreSQL (none is served here), over the served
// Npgsql ADO.NET driver. It knows only the store types of this project's model and writes SQL only for
// the command trees that this project's code produces: the data services' inserts, CustomAuthorization's
// lookup and ReportController's group joins. Any other tree is refused with NotSupportedException.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Common.CommandTrees.ExpressionBuilder;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;
using Npgsql;

namespace WELBEZA.Stubs
{
    /// <summary>
    /// The provider services that Web.config registers for the invariant name Npgsql
    /// </summary>
    public class NpgsqlServices : DbProviderServices
    {
        public static readonly NpgsqlServices Instance = new NpgsqlServices();

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "15";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new NpgsqlManifest();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            NpgsqlCommand command = new NpgsqlCommand();
            command.CommandText = new SqlGenerator(command).Generate(commandTree);
            return CreateCommandDefinition(command);
        }
    }

    /// <summary>
    /// The PostgreSQL types that the model's primitive types are stored as
    /// </summary>
    public class NpgsqlManifest : DbXmlEnabledProviderManifest
    {
        public static readonly Dictionary<PrimitiveTypeKind, string> StoreTypes = new Dictionary<PrimitiveTypeKind, string>
        {
            { PrimitiveTypeKind.Int32, "int4" },
            { PrimitiveTypeKind.Boolean, "bool" },
            { PrimitiveTypeKind.String, "text" },
            { PrimitiveTypeKind.DateTime, "timestamp" },
            { PrimitiveTypeKind.Time, "interval" },
            { PrimitiveTypeKind.Guid, "uuid" },
        };

        private static readonly Dictionary<PrimitiveTypeKind, string> Facets = new Dictionary<PrimitiveTypeKind, string>
        {
            { PrimitiveTypeKind.String, "<MaxLength Constant=\"true\" DefaultValue=\"1073741823\" /><Unicode Constant=\"true\" DefaultValue=\"true\" /><FixedLength Constant=\"true\" DefaultValue=\"false\" />" },
            { PrimitiveTypeKind.DateTime, "<Precision Constant=\"true\" DefaultValue=\"6\" />" },
            { PrimitiveTypeKind.Time, "<Precision Constant=\"true\" DefaultValue=\"6\" />" },
        };

        public NpgsqlManifest()
            : base(XmlReader.Create(new StringReader(
                "<ProviderManifest Namespace=\"Npgsql\" xmlns=\"http://schemas.microsoft.com/ado/2006/04/edm/providermanifest\"><Types>"
                + string.Concat(StoreTypes.Select(t => "<Type Name=\"" + t.Value + "\" PrimitiveTypeKind=\"" + t.Key + "\"><FacetDescriptions>"
                    + (Facets.ContainsKey(t.Key) ? Facets[t.Key] : "") + "</FacetDescriptions></Type>"))
                + "</Types></ProviderManifest>")))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType[StoreTypes[((PrimitiveType)edmType.EdmType).PrimitiveTypeKind]]);
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new NotSupportedException(informationType);
        }
    }

    /// <summary>
    /// Writes a command tree as PostgreSQL. Each relation is a SELECT whose columns are named by the
    /// flattened property paths of its rows, so that var.a.b is read as "var"."a.b".
    /// </summary>
    internal class SqlGenerator
    {
        private static readonly Dictionary<DbExpressionKind, string> Comparisons = new Dictionary<DbExpressionKind, string>
        {
            { DbExpressionKind.Equals, " = " },
            { DbExpressionKind.GreaterThan, " > " },
        };

        private readonly NpgsqlCommand _command;
        private readonly Dictionary<string, string> _aliases = new Dictionary<string, string>();

        public SqlGenerator(NpgsqlCommand command)
        {
            _command = command;
        }

        public string Generate(DbCommandTree tree)
        {
            DbQueryCommandTree query = tree as DbQueryCommandTree;
            if (query != null)
            {
                foreach (KeyValuePair<string, TypeUsage> parameter in query.Parameters)
                {
                    _command.Parameters.Add(new NpgsqlParameter { ParameterName = parameter.Key });
                }
                return Relation(query.Query);
            }
            DbInsertCommandTree insert = tree as DbInsertCommandTree;
            if (insert == null)
            {
                throw new NotSupportedException(tree.CommandTreeKind.ToString());
            }
            List<DbSetClause> clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
            string sql = "INSERT INTO " + Table(((DbScanExpression)insert.Target.Expression).Target) + " AS " + Quote(insert.Target.VariableName)
                + " (" + string.Join(", ", clauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name)))
                + ") VALUES (" + string.Join(", ", clauses.Select(c => Scalar(c.Value))) + ")";
            return insert.Returning == null ? sql : sql + " RETURNING " + Columns(insert.Returning, null);
        }

        private string Relation(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                    return "SELECT * FROM " + Table(((DbScanExpression)e).Target);
                case DbExpressionKind.Filter:
                    DbFilterExpression filter = (DbFilterExpression)e;
                    return "SELECT *" + From(filter.Input) + " WHERE " + Scalar(filter.Predicate);
                case DbExpressionKind.Limit:
                    DbLimitExpression limit = (DbLimitExpression)e;
                    return Relation(limit.Argument) + " LIMIT " + Scalar(limit.Limit);
                case DbExpressionKind.Project:
                    // A Sort under a Project is merged into it, so that ORDER BY stays outermost
                    DbProjectExpression project = (DbProjectExpression)e;
                    DbSortExpression sorted = project.Input.Expression as DbSortExpression;
                    if (sorted == null)
                    {
                        return "SELECT " + Columns(project.Projection, null) + From(project.Input);
                    }
                    _aliases[project.Input.VariableName] = sorted.Input.VariableName;
                    return "SELECT " + Columns(project.Projection, null) + From(sorted.Input) + OrderBy(sorted);
                case DbExpressionKind.LeftOuterJoin:
                    DbJoinExpression join = (DbJoinExpression)e;
                    return "SELECT " + Columns(join.Left.Variable, join.Left.VariableName) + ", " + Columns(join.Right.Variable, join.Right.VariableName)
                        + From(join.Left) + " LEFT JOIN (" + Relation(join.Right.Expression) + ") AS " + Quote(join.Right.VariableName)
                        + " ON " + Scalar(join.JoinCondition);
                case DbExpressionKind.GroupBy:
                    DbGroupByExpression group = (DbGroupByExpression)e;
                    DbFunctionAggregate count = group.Aggregates.Single() as DbFunctionAggregate;
                    if (group.Keys.Count > 0 || count == null || count.Function.Name != "Count")
                    {
                        break;
                    }
                    _aliases[group.Input.GroupVariableName] = group.Input.VariableName;
                    RowType row = (RowType)((CollectionType)e.ResultType.EdmType).TypeUsage.EdmType;
                    return "SELECT CAST(count(" + Scalar(count.Arguments.Single()) + ") AS int4) AS " + Quote(row.Properties.Single().Name)
                        + " FROM (" + Relation(group.Input.Expression) + ") AS " + Quote(group.Input.VariableName);
            }
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }

        private string Scalar(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Constant:
                    object value = ((DbConstantExpression)e).Value;
                    if (value is int)
                    {
                        return value.ToString();
                    }
                    NpgsqlParameter parameter = _command.Parameters.AddWithValue("p" + _command.Parameters.Count, value);
                    return "@" + parameter.ParameterName;
                case DbExpressionKind.Null:
                    return "CAST(NULL AS " + NpgsqlManifest.StoreTypes[((PrimitiveType)e.ResultType.EdmType).PrimitiveTypeKind] + ")";
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.Property:
                    List<string> path = new List<string>();
                    for (; e is DbPropertyExpression; e = ((DbPropertyExpression)e).Instance)
                    {
                        path.Insert(0, ((DbPropertyExpression)e).Property.Name);
                    }
                    string variable = ((DbVariableReferenceExpression)e).VariableName;
                    return Quote(_aliases.ContainsKey(variable) ? _aliases[variable] : variable) + "." + Quote(string.Join(".", path));
                case DbExpressionKind.Equals:
                case DbExpressionKind.GreaterThan:
                    DbComparisonExpression comparison = (DbComparisonExpression)e;
                    return "(" + Scalar(comparison.Left) + Comparisons[e.ExpressionKind] + Scalar(comparison.Right) + ")";
                case DbExpressionKind.IsNull:
                    return "(" + Scalar(((DbIsNullExpression)e).Argument) + " IS NULL)";
                case DbExpressionKind.Case:
                    DbCaseExpression condition = (DbCaseExpression)e;
                    return "CASE" + string.Concat(condition.When.Select((w, i) => " WHEN " + Scalar(w) + " THEN " + Scalar(condition.Then[i])))
                        + " ELSE " + Scalar(condition.Else) + " END";
                case DbExpressionKind.Element:
                    return "(" + Relation(((DbElementExpression)e).Argument) + ")";
            }
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }

        /// <summary>
        /// The select list of a row or entity, one column per primitive value, named by its path
        /// </summary>
        private string Columns(DbExpression e, string prefix)
        {
            StructuralType type = e.ResultType.EdmType as StructuralType;
            if (type == null)
            {
                return Scalar(e) + " AS " + Quote(prefix);
            }
            DbNewInstanceExpression instance = e as DbNewInstanceExpression;
            return string.Join(", ", type.Members.OfType<EdmProperty>().Select((m, i) =>
                Columns(instance != null ? instance.Arguments[i] : e.Property(m), prefix == null ? m.Name : prefix + "." + m.Name)));
        }

        private string From(DbExpressionBinding binding)
        {
            return " FROM (" + Relation(binding.Expression) + ") AS " + Quote(binding.VariableName);
        }

        private string OrderBy(DbSortExpression sort)
        {
            return " ORDER BY " + string.Join(", ", sort.SortOrder.Select(k => Scalar(k.Expression) + (k.Ascending ? "" : " DESC")));
        }

        private static string Table(EntitySetBase set)
        {
            return Quote(set.Schema) + "." + Quote(set.Table);
        }

        private static string Quote(string name)
        {
            return "\"" + name + "\"";
        }
    }
}
