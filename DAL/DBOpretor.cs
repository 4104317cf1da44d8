/*
 * Reads schema metadata (table names, column definitions and foreign keys) from PostgreSQL or SQL
 * Server. Common.Setting.Dbtype ("pgsql" or "mssql") picks the catalog query, which runs against
 * Common.Setting.ConnString through NpgsqlHelper or SqlHelper. Both engines' queries alias their
 * result columns to the same names, so callers read either result the same way. Table names are
 * pasted into the SQL text after EscapeLiteral doubles their single quotes.
 */
using System;
using System.Data;

namespace DAL
{
    public class DBOpretor
    {
        private const String SQL_GETALLTABLE = "select tablename,(null) as id from pg_tables where schemaname = 'public'";
        /// <summary>
        /// The text ends inside an open quote, and GetColums appends the escaped table name, the
        /// closing quote and the ordering. Subtracting 4 from atttypmod gives a varchar column's
        /// declared length, since PostgreSQL stores that length plus 4; a column with no modifier
        /// has atttypmod -1, which becomes -5.
        /// </summary>
        private const String SQL_GETALLCOLUM = "SELECT attname,typname,pg_get_expr(pg_attrdef.adbin, pg_attrdef.adrelid) as adsrc,atttypmod  -4 as atttypmod   FROM       pg_attribute\r\n" +
            "           INNER JOIN pg_class  ON pg_attribute.attrelid = pg_class.oid\r\n" +
            "           INNER JOIN pg_type   ON pg_attribute.atttypid = pg_type.oid\r\n" +
            "           LEFT OUTER JOIN pg_attrdef ON pg_attrdef.adrelid = pg_class.oid AND pg_attrdef.adnum = pg_attribute.attnum\r\n" +
            "           LEFT OUTER JOIN pg_description ON pg_description.objoid = pg_class.oid AND pg_description.objsubid = pg_attribute.attnum\r\n" +
            "        WHERE\r\n" +
            "           pg_attribute.attnum > 0\r\n" +
            "          AND attisdropped <> 't'\r\n" +
            "           AND pg_class.relname= '";
        /// <summary>
        /// The [tablename] token is swapped for the escaped name, and t1 and t2 are joined on
        /// constraint id. Each row pairs a referencing column with the referenced table and column.
        /// </summary>
        private const String SQL_GETFKFORSQLSERVER = "select t1.name as fkcolumname, t2.rtableName as tablename,\r\n" +
            "t2.name as pkcolumname from (select col.name, f.constid as temp  from syscolumns col,sysforeignkeys f  where f.fkeyid=col.id  and f.fkey=col.colid  and f.constid in  \r\n" +
            "( select distinct(id)     from sysobjects    where OBJECT_NAME(parent_obj)='[tablename]'\r\n" +
            "    and xtype='F'   )  ) as t1 , (\r\n" +
            "select OBJECT_NAME(f.rkeyid) as rtableName,col.name, f.constid as temp  from \r\n" +
            "syscolumns col,sysforeignkeys f  \r\n" +
            "where f.rkeyid=col.id  and f.rkey=col.colid  \r\n" +
            "and f.constid in  ( select distinct(id)    from sysobjects   \r\n" +
            " where OBJECT_NAME(parent_obj)='[tablename]'    and xtype='F'  ) )\r\n" +
            " as t2 where t1.temp=t2.temp\r\n";
        /// <summary>
        /// Unnesting conkey and confkey side by side pairs each referencing column with the
        /// referenced column at the same position, so a two-column key yields two rows.
        /// </summary>
        private const String SQL_GETFK = "select a.attname as fkcolumname, cf.relname as tablename, af.attname as pkcolumname from\r\n" +
            "(select conrelid, confrelid, unnest(conkey) as fkey, unnest(confkey) as rkey from pg_constraint where contype = 'f') as f\r\n" +
            "inner join pg_class c on c.oid = f.conrelid inner join pg_class cf on cf.oid = f.confrelid\r\n" +
            "inner join pg_attribute a on a.attrelid = f.conrelid and a.attnum = f.fkey\r\n" +
            "inner join pg_attribute af on af.attrelid = f.confrelid and af.attnum = f.rkey\r\n" +
            "where c.relname = '[tablename]'";
        private const String SQL_GETALLTABLEFORSQLSERVER = @"select name as tablename,id from sysobjects where (xtype='U' or xtype='V')  and id <> 565577053 and name <> 'sysdiagrams'";
        /// <summary>
        /// Like the PostgreSQL query, this ends inside an open quote that GetColums closes, and it
        /// compares the table's object id, not its name.
        /// </summary>
        private const String SQL_GETALLCOLUMFORSQLSERVER = @"select name as attname,xtype as typname,cdefault as adsrc,length as atttypmod,isnullable from syscolumns where id = '";

        /// <summary>
        /// A null value becomes an empty string, so "o'brien" turns into "o''brien" and stays
        /// inside the quoted literal.
        /// </summary>
        private static String EscapeLiteral(String value)
        {
            return (value ?? String.Empty).Replace("'", "''");
        }

        public DataSet GetALLTables()
        {
            DataSet ds = null;
            // Any Dbtype other than "pgsql" or "mssql" runs no query, and the method returns null.
            if (Common.Setting.Dbtype == "pgsql")
                ds = NpgsqlHelper.ExecuteDataset(Common.Setting.ConnString, CommandType.Text, SQL_GETALLTABLE);
            else if (Common.Setting.Dbtype == "mssql")
                ds = SqlHelper.ExecuteDataset(Common.Setting.ConnString, CommandType.Text, SQL_GETALLTABLEFORSQLSERVER);
            return ds;
        }
        public DataSet GetColums(String tablename)
        {
            DataSet ds = null;
            if (Common.Setting.Dbtype == "pgsql")
                ds = NpgsqlHelper.ExecuteDataset(Common.Setting.ConnString, CommandType.Text, SQL_GETALLCOLUM + EscapeLiteral(tablename) + "' order by attnum");
            else if (Common.Setting.Dbtype == "mssql")/*MSSQL*/
                ds = SqlHelper.ExecuteDataset(Common.Setting.ConnString, CommandType.Text, SQL_GETALLCOLUMFORSQLSERVER + EscapeLiteral(tablename) + "'");
            return ds;
        }
        public DataTable GetFK(String tablename)
        {
            DataSet ds = null;

            if (Common.Setting.Dbtype == "pgsql")
                ds = NpgsqlHelper.ExecuteDataset(Common.Setting.ConnString, CommandType.Text, SQL_GETFK.Replace("[tablename]", EscapeLiteral(tablename)));
            else if (Common.Setting.Dbtype == "mssql")/*MSSQL*/
                ds = SqlHelper.ExecuteDataset(Common.Setting.ConnString, CommandType.Text, SQL_GETFKFORSQLSERVER.Replace("[tablename]", EscapeLiteral(tablename)));
            // Only the first table of the result is returned, with one row per foreign-key column
            // pair.
            return ds.Tables[0];
        }

    }
}
