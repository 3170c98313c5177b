/*
 * Supplies the three discount records used by the discount repository tests, in two forms. One
 * form is raw column dictionaries for inserting into the discount table, and the other is domain
 * objects to compare query results against. Both forms read the same private constants, so a
 * seeded row and its expected object stay in step. Changing a code, day count or percentage here
 * changes both at once.
 */
using MeldeVel.Dominio.Sbo.Descontos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Descontos;

public static class DadosDeSboDescontoParaTeste
{
    public const string CodigoDoDescontoAVista = "CDC01";
    public const string CodigoDoDescontoDeQuinzeDias = "CDC02";
    public const string CodigoDoDescontoDeTrintaDias = "CDC03";
    /// <summary>
    /// No entry in ObterDescontosParaTeste uses this code, so any query for it finds nothing.
    /// </summary>
    public const string CodigoDeDescontoInexistente = "CDC99";

    private const int DiasDoDescontoAVista = 0;
    private const int DiasDoDescontoDeQuinzeDias = 15;
    private const int DiasDoDescontoDeTrintaDias = 30;

    private static readonly decimal PercentualDoDescontoAVista = 5.50m;
    private static readonly decimal PercentualDoDescontoDeQuinzeDias = 3.25m;
    private static readonly decimal PercentualDoDescontoDeTrintaDias = 1.75m;
    
    /// <summary>
    /// Keys are the column names of the seeded table. Values keep their types, int for days and
    /// decimal for percentages, so what is read back can equal the domain objects' NumeroDias and
    /// Percentual. Callers index entries 0 to 2, so adding, removing or reordering entries affects
    /// them.
    /// </summary>
    public static List<Dictionary<string, object>> ObterDescontosParaTeste() =>
    [
        new ()
        {
            ["CdcCode"] = CodigoDoDescontoAVista,
            ["NumOfDays"] = DiasDoDescontoAVista,
            ["Discount"] = PercentualDoDescontoAVista
        },
        new ()
        {
            ["CdcCode"] = CodigoDoDescontoDeQuinzeDias,
            ["NumOfDays"] = DiasDoDescontoDeQuinzeDias,
            ["Discount"] = PercentualDoDescontoDeQuinzeDias
        },
        new ()
        {
            ["CdcCode"] = CodigoDoDescontoDeTrintaDias,
            ["NumOfDays"] = DiasDoDescontoDeTrintaDias,
            ["Discount"] = PercentualDoDescontoDeTrintaDias
        }
    ];

    /// <summary>
    /// Each factory builds a fresh SboDesconto, so a test can't alter another test's expected
    /// object.
    /// </summary>
    public static SboDesconto ObterDescontoAVista() => 
        new SboDesconto { Codigo = CodigoDoDescontoAVista, 
            NumeroDias = DiasDoDescontoAVista, 
            Percentual = PercentualDoDescontoAVista };

    public static SboDesconto ObterDescontoDeQuinzeDias() => 
        new SboDesconto { Codigo = CodigoDoDescontoDeQuinzeDias, 
            NumeroDias = DiasDoDescontoDeQuinzeDias, 
            Percentual = PercentualDoDescontoDeQuinzeDias };

    public static SboDesconto ObterDescontoDeTrintaDias() => 
        new SboDesconto { Codigo = CodigoDoDescontoDeTrintaDias, 
            NumeroDias = DiasDoDescontoDeTrintaDias, 
            Percentual = PercentualDoDescontoDeTrintaDias };
}
