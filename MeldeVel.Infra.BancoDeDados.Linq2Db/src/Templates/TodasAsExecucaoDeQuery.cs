/*
 * Runs an arbitrary SQL text against the database exposed by IBancoDeDadosAddon and returns the
 * whole result as an in-memory DataTable. ObterExecucaoDeQuery passes a callback to the base
 * repository's Executar, which creates a command on the connection it receives and reads the
 * result sequentially. Every row is then copied into a table whose columns mirror the reader's
 * names and field types, with database nulls replaced by per-type defaults.
 */
using System.Data;
using FluentMigrator.Runner;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.DataProvider.SqlServer;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Templates;

public class TodasAsExecucaoDeQuery : Repositorio<DataTable>, ITodasAsExecucaoDeQuery
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsExecucaoDeQuery(IControleDeTransacao controleDeTransacao,
        IBancoDeDadosAddon bancoDeDadosAddon,MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    /// <summary>
    /// Left empty because results go into an untyped DataTable, not into mapped entities.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public DataTable ObterExecucaoDeQuery(string querySql)
    {
        return Executar<DataTable>(_bancoDeDadosAddon.BancoDeDados, (db) =>
        {
            var command = db.CreateCommand();
            command.CommandText = querySql;
                
            
            // SequentialAccess only allows columns to be read in increasing order; the copy loop
            // below reads each row from index 0 upward, which keeps that order.
            var dataReader = command.ExecuteReader(CommandBehavior.SequentialAccess);
            return ConverteDataReaderEmDataTable(dataReader);
        });
    }
    
    private DataTable ConverteDataReaderEmDataTable(IDataReader dataReader)
    {
        var dataTable = new DataTable();
        // A null reader yields an empty table with no columns.
        if (dataReader == null) return dataTable;
        for (var i = 0; i < dataReader.FieldCount; i++)
        {
            var c = new DataColumn(dataReader.GetName(i), dataReader.GetFieldType(i));
            dataTable.Columns.Add(c);
        }

        while (dataReader.Read())
        {
            var row = dataTable.NewRow();
            for (var i = 0; i < dataReader.FieldCount; i++)
            {
                // A null cell stores the type's default, e.g. a null Int32 column stores 0 and a
                // null Boolean column stores false.
                row[i] = ObterValorPadraoSeForNulo(dataReader.GetValue(i), dataReader.GetFieldType(i));
            }

            dataTable.Rows.Add(row);
        }

        // The reader is closed only after every row has been copied.
        dataReader.Close();
        return dataTable;
    }
    
    /// <summary>
    /// Non-DBNull values pass through unchanged. DBNull becomes the zero value of the column's
    /// primitive TypeCode, and DateTime becomes DateTime.MinValue. Strings get null, as does any
    /// type not listed, such as Guid or byte[].
    /// </summary>
    private object? ObterValorPadraoSeForNulo(object value, Type type)
    {
        if(value is not System.DBNull) return value;
        switch (Type.GetTypeCode(type))
        {
            case TypeCode.Boolean: return false;
            case TypeCode.Byte: return (byte)0;
            case TypeCode.Char: return '\0';
            case TypeCode.DateTime: return new DateTime();
            case TypeCode.Decimal: return 0m;
            case TypeCode.Double: return 0d;
            case TypeCode.Int16: return (short)0;
            case TypeCode.Int32: return 0;
            case TypeCode.Int64: return 0L;
            case TypeCode.SByte: return (sbyte)0;
            case TypeCode.Single: return 0f;
            case TypeCode.String: return null;
            case TypeCode.UInt16: return (ushort)0;
            case TypeCode.UInt32: return 0u;
            case TypeCode.UInt64: return 0ul;
        }

        return null;
    }
}
