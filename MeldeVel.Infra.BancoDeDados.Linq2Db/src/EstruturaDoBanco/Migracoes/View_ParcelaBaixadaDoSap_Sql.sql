-- View of the purchase-invoice installments paid through an SAP bill of exchange (OBOE), joined by
-- the outgoing payment that carries the bill (OVPM / VPM2); CodigoDoPagamento is the bill number.
-- SQL Server version; it is embedded under the name of each migration that recreates it.
CREATE VIEW "IV_IB_View_ParcelaBaixadaDoSap" AS
SELECT
    T3."DocEntry" AS "NumeroInterno",
    T3."DocNum" AS "NumeroManual",
    T2."InvType" AS "TipoDeDocumento",
    CAST('Nota Fiscal de Entrada' AS NVARCHAR(100)) AS "DescricaoTipoDeDocumento",
    COALESCE(T3."Serial", 0) AS "NumeroNota",
    T3."CardCode" AS "CodigoFornecedor",
    T3."CardName" AS "NomeFornecedor",
    T3."DocDate" AS "DataLancamento",
    T4."DueDate" AS "DataVencimento",
    T4."DueDate" AS "DataRealVencimento",
    T3."TaxDate" AS "DataDocumento",
    T3."PeyMethod" AS "FormaDePagamento",
    T3."GroupNum" AS "CondicaoDePagamento",
    T3."DocTotal" AS "TotalNota",
    T4."InstlmntID" AS "NumeroDaParcela",
    T4."InstPrcnt" AS "PercentualDaParcela",
    DATEDIFF(DAY, T4."DueDate", T0."DueDate") AS "DiasAtraso",
    T4."InsTotal" AS "ValorParcela",
    T2."SumApplied" AS "ValorPago",
    T4."InsTotal" - T4."PaidToDate" AS "SaldoParcela",
    T2."SumApplied" AS "TotalAPagar",
    CAST(0 AS DECIMAL(19, 6)) AS "ValorDoDesconto",
    CAST(0 AS DECIMAL(19, 6)) AS "PorcentagemDesconto",
    CAST(0 AS DECIMAL(19, 6)) AS "ValorMulta",
    CAST(0 AS DECIMAL(19, 6)) AS "PorcentagemMulta",
    CAST(0 AS DECIMAL(19, 6)) AS "ValorDoJurosMora",
    CAST(0 AS DECIMAL(19, 6)) AS "PorcentagemJurosMora",
    CAST(0 AS DECIMAL(19, 6)) AS "ValorDoImpostoRetido",
    T2."SumApplied" AS "TotalDoPagamento",
    COALESCE(T3."BPLId", 0) AS "CodigoDaFilial",
    CAST(NULL AS NVARCHAR(100)) AS "Dimensao1",
    CAST(NULL AS NVARCHAR(100)) AS "Dimensao2",
    CAST(NULL AS NVARCHAR(100)) AS "Dimensao3",
    CAST(NULL AS NVARCHAR(100)) AS "Dimensao4",
    CAST(NULL AS NVARCHAR(100)) AS "Dimensao5",
    CAST(NULL AS NVARCHAR(100)) AS "ChaveDeAcesso",
    CAST(COALESCE(T0."U_SituacaoDoBoleto", '0') AS INT) AS "CodigoDoStatusDaParcela",
    T0."BoeNum" AS "CodigoDoPagamento",
    T3."Comments" AS "Observacao",
    T3."Project" AS "Projeto",
    T0."U_CodigoBarras" AS "CodigoDeBarras",
    0 AS "TipoImposto",
    T0."U_LinhaDigitavel" AS "LinhaDigitavel",
    T0."U_CodigoDaReceita" AS "CodigoDaReceita",
    CAST(COALESCE(T2."U_TipoDeJurosId", '0') AS INT) AS "TipoDeJurosId",
    T3."DocCur" AS "Moeda",
    CAST(COALESCE(T3."DocRate", 0) AS DECIMAL(19, 6)) AS "TaxaMoeda"
FROM "OBOE" T0
INNER JOIN "OVPM" T1 ON T1."BoeAbs" = T0."BoeKey"
INNER JOIN "VPM2" T2 ON T2."DocNum" = T1."DocEntry" AND T2."InvType" = 18
INNER JOIN "OPCH" T3 ON T3."DocEntry" = T2."DocEntry"
INNER JOIN "PCH6" T4 ON T4."DocEntry" = T2."DocEntry" AND T4."InstlmntID" = T2."InstId"
WHERE T1."Canceled" = 'N'
