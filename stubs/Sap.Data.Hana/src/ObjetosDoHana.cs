// Part of the Sap.Data.Hana stand-in: the HANA objects that the project's SQL, linq2db and
// FluentMigrator read and PostgreSQL lacks, created once per database in public (searched after
// CURRENTSCHEMA), in sys and, under upper-case names with columns in both cases, in "SYS" and
// public: the DUMMY table; IFNULL (of a text and a number too, as a number), CURRENT_IDENTITY_VALUE(), TO_NVARCHAR, TO_BINARY, BINTOSTR and
// LOCATE, YEAR and DAYS_BETWEEN; the catalog views SCHEMAS, TABLES, M_TABLES, TABLE_COLUMNS, VIEWS,
// SEQUENCES, INDEXES, CONSTRAINTS and PROCEDURES; M_DATABASE, whose VERSION the licence check reads
// (PostgreSQL's); = and <> between a text and an integer, which HANA
// compares as numbers (the payments' instalment queries compare JDT1's text TransType with -2 and
// with the integer document type of the add-on's payment instalments); and LIKE / NOT LIKE of an
// integer with a text pattern, which HANA matches on the integer's text.
using System;
using System.Data.Common;

namespace Sap.Data.Hana
{
    internal static class ObjetosDoHana
    {
        private static readonly string[] Catalogo =
        {
            "schemas AS SELECT nspname::varchar AS schema_name FROM pg_namespace",
            "tables AS SELECT table_schema::varchar AS schema_name, table_name::varchar AS table_name FROM information_schema.tables WHERE table_type = 'BASE TABLE'",
            "m_tables AS SELECT schema_name, table_name FROM public.tables",
            "table_columns AS SELECT table_schema::varchar AS schema_name, table_name::varchar AS table_name, column_name::varchar AS column_name, upper(data_type)::varchar AS data_type_name, character_maximum_length AS length, numeric_scale AS scale, is_nullable::varchar AS is_nullable, ordinal_position AS position, column_default::varchar AS default_value FROM information_schema.columns",
            "views AS SELECT table_schema::varchar AS schema_name, table_name::varchar AS view_name FROM information_schema.views",
            "sequences AS SELECT sequence_schema::varchar AS schema_name, sequence_name::varchar AS sequence_name FROM information_schema.sequences",
            "indexes AS SELECT schemaname::varchar AS schema_name, tablename::varchar AS table_name, indexname::varchar AS index_name FROM pg_indexes",
            "constraints AS SELECT c.constraint_schema::varchar AS schema_name, c.table_name::varchar AS table_name, k.column_name::varchar AS column_name, c.constraint_name::varchar AS constraint_name, c.constraint_type = 'PRIMARY KEY' AS is_primary_key, c.constraint_type IN ('PRIMARY KEY', 'UNIQUE') AS is_unique_key FROM information_schema.table_constraints c LEFT JOIN information_schema.key_column_usage k USING (constraint_schema, constraint_name, table_name)",
            "procedures AS SELECT routine_schema::varchar AS schema_name, routine_name::varchar AS procedure_name FROM information_schema.routines",
            "m_database AS SELECT current_setting('server_version')::varchar AS version",
        };

        public static void Criar(DbConnection conexao)
        {
            var sql = "BEGIN; SELECT pg_advisory_xact_lock(7001); CREATE SCHEMA IF NOT EXISTS sys; " +
                      "CREATE OR REPLACE VIEW public.dummy AS SELECT 'X'::varchar(1) AS dummy; " +
                      "CREATE OR REPLACE FUNCTION public.ifnull(anycompatible, anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE AS 'SELECT COALESCE($1, $2)'; " +
                      // IFNULL of a text and a number (MeldeVel.Infra.BancoDeDados.Linq2Db's payables query, IFNULL(T0."U_IB_TipoImposto", 0)): HANA
                      // converts the text to a number; the text pair keeps IFNULL(varchar, '') a text.
                      "CREATE OR REPLACE FUNCTION public.ifnull(text, text) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT COALESCE($1, $2)'; " +
                      "CREATE OR REPLACE FUNCTION public.ifnull(text, numeric) RETURNS numeric LANGUAGE sql IMMUTABLE AS 'SELECT COALESCE($1::numeric, $2)'; " +
                      "CREATE OR REPLACE FUNCTION public.current_identity_value() RETURNS bigint LANGUAGE sql AS 'SELECT lastval()'; " +
                      "CREATE OR REPLACE FUNCTION public.to_nvarchar(text) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT $1'; " +
                      "CREATE OR REPLACE FUNCTION public.to_nvarchar(anynonarray) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT $1::text'; " +
                      "CREATE OR REPLACE FUNCTION public.to_binary(text) RETURNS bytea LANGUAGE sql IMMUTABLE AS 'SELECT convert_to($1, ''UTF8'')'; " +
                      "CREATE OR REPLACE FUNCTION public.locate(text, text) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT strpos($1, $2)'; " +
                      "CREATE OR REPLACE FUNCTION public.bintostr(bytea) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT convert_from($1, ''UTF8'')'; " +
                      // linq2db's SapHana provider sends YEAR(x) for DateTime.Year.
                      "CREATE OR REPLACE FUNCTION public.year(timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT extract(year FROM $1)::integer'; " +
                      // View_ParcelaBaixadaDoSap's HANA script sends DAYS_BETWEEN(d1, d2): the days from d1 to d2.
                      "CREATE OR REPLACE FUNCTION public.days_between(timestamp, timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT $2::date - $1::date'; ";
            foreach (var (operador, funcao) in new[] { ("=", "hana_igual"), ("<>", "hana_diferente") })
                sql += $"CREATE OR REPLACE FUNCTION public.{funcao}(text, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1::numeric {operador} $2'; " +
                       $"CREATE OR REPLACE FUNCTION public.{funcao}(integer, text) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 {operador} $2::numeric'; " +
                       $"DO $$ BEGIN IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '{operador}' AND oprleft = 'text'::regtype AND oprright = 'integer'::regtype) THEN " +
                       $"CREATE OPERATOR public.{operador} (LEFTARG = text, RIGHTARG = integer, FUNCTION = public.{funcao}); " +
                       $"CREATE OPERATOR public.{operador} (LEFTARG = integer, RIGHTARG = text, FUNCTION = public.{funcao}); END IF; END $$; ";
            // LIKE and NOT LIKE of an integer column with a text pattern (TortaRia.Web.API's municipality search, whose
            // code is OCNT's integer AbsId): HANA converts the integer to text.
            foreach (var (operador, funcao, como) in new[] { ("~~", "hana_como", "LIKE"), ("!~~", "hana_nao_como", "NOT LIKE") })
                sql += $"CREATE OR REPLACE FUNCTION public.{funcao}(integer, text) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1::text {como} $2'; " +
                       $"DO $$ BEGIN IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '{operador}' AND oprleft = 'integer'::regtype AND oprright = 'text'::regtype) THEN " +
                       $"CREATE OPERATOR public.{operador} (LEFTARG = integer, RIGHTARG = text, FUNCTION = public.{funcao}); END IF; END $$; ";
            foreach (var visao in Catalogo)
                sql += "CREATE OR REPLACE VIEW public." + visao + "; CREATE OR REPLACE VIEW sys." + visao.Substring(0, visao.IndexOf(' ')) + " AS SELECT * FROM public." + visao.Substring(0, visao.IndexOf(' ')) + "; ";
            // "SYS"."VIEWS" and the like, quoted as HANA names them, with their columns in upper case.
            sql += "CREATE OR REPLACE VIEW sys.dummy AS SELECT * FROM public.dummy; CREATE SCHEMA IF NOT EXISTS \"SYS\"; " +
                   "DO $$ DECLARE v text; BEGIN FOREACH v IN ARRAY ARRAY['dummy', " + string.Join(", ", Array.ConvertAll(Catalogo, c => "'" + c.Substring(0, c.IndexOf(' ')) + "'")) + "] LOOP " +
                   "EXECUTE format('CREATE OR REPLACE VIEW \"SYS\".%I AS SELECT %s FROM public.%I', upper(v), (SELECT string_agg(format('%I, %I AS %I', column_name, column_name, upper(column_name)), ', ' ORDER BY ordinal_position) " +
                   "FROM information_schema.columns WHERE table_schema = 'public' AND table_name = v), v); " +
                   "EXECUTE format('CREATE OR REPLACE VIEW public.%I AS SELECT * FROM \"SYS\".%I', upper(v), upper(v)); END LOOP; END $$; COMMIT;";

            using var comando = conexao.CreateCommand();
            comando.CommandText = sql;
            comando.ExecuteNonQuery();
        }
    }
}
