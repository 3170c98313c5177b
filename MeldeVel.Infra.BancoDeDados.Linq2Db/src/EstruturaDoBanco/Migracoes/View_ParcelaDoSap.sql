-- View of the open installments of the purchase invoices (OPCH / PCH6). The same text runs on SQL
-- Server and on HANA; it is embedded under the name of each migration that creates or recreates it.
CREATE VIEW "IV_IB_View_ParcelaDoSap" AS
SELECT
    T0."DocEntry" AS "NumeroInterno",
    T0."DocNum" AS "NumeroManual",
    18 AS "TipoDeDocumento",
    COALESCE(T0."Serial", 0) AS "NumeroNota",
    T0."CardCode" AS "CodigoFornecedor",
    T0."CardName" AS "NomeFornecedor",
    T0."DocDate" AS "DataLancamento",
    T1."DueDate" AS "DataVencimento",
    T0."TaxDate" AS "DataDocumento",
    T0."PeyMethod" AS "FormaDePagamento",
    T0."GroupNum" AS "CondicaoDePagamento",
    T0."DocTotal" AS "TotalNota",
    T1."InstlmntID" AS "NumeroDaParcela",
    T1."InstPrcnt" AS "PercentualDaParcela",
    T1."InsTotal" AS "ValorParcela",
    T1."PaidToDate" AS "ValorPago",
    T1."InsTotal" - T1."PaidToDate" AS "SaldoParcela",
    COALESCE(T0."BPLId", 0) AS "CodigoDaFilial"
FROM "OPCH" T0
INNER JOIN "PCH6" T1 ON T1."DocEntry" = T0."DocEntry"
WHERE T0."CANCELED" = 'N'
  AND T1."Status" = 'O'
