-- The card receipt view of the migrations after the add-on's receipt table (IV_IB_ComprovanteDeCartao,
-- 2024): as View_ComprovanteDeCartaoSap.sql, with the reconciliation fields that the reconciliation
-- writes into that table for the instalment (ComprovanteId = AbsId) before OCRH's own, one row per
-- receipt of the table; the receipt number, NSU and instalment that undoing a sale's reconciliation
-- leaves as '' and '0' fall back on OCRH's, so that the sale can be reconciled again.
CREATE VIEW "IV_IB_View_ComprovanteDeCartaoSap" AS
SELECT
    T0."AbsId" AS "Id",
    T1."DocNum" AS "DocNumero",
    COALESCE(T1."BPLId", 0) AS "FilialId",
    T1."CardCode" AS "CodigoDoParceiro",
    T1."CardName" AS "NomeDoParceiro",
    COALESCE(NULLIF(T2."Comprovante", ''), T0."U_Comprovante", T0."VoucherNum") AS "Comprovante",
    COALESCE(NULLIF(T2."NumeroDoDocNsu", ''), T0."U_NumeroDocNsu") AS "NumeroDoDocNsu",
    COALESCE(NULLIF(T2."Parcela", '0'), T0."U_Parcela", CAST(ROW_NUMBER() OVER (PARTITION BY T0."RctAbs", T0."RcptLineId" ORDER BY T0."PayDate", T0."AbsId") AS NVARCHAR(20))) AS "Parcela",
    T0."CreditSum" AS "ValorDaParcela",
    T1."DocDate" AS "DataDoDocumento",
    COALESCE(T1."U_DtTransacaoCartao", T1."DocDate") AS "DataTransacaoCartao",
    COALESCE(T2."DataDeVencimento", T0."U_DataDeVencimento", T0."PayDate") AS "DataDeVencimento",
    COALESCE(T2."DataDoResumoDeVenda", T0."U_DataDoRvRo") AS "DataDoResumoDeVenda",
    COALESCE(T2."DataReconhecimento", T0."U_DataReconhecimento") AS "DataDoReconhecimento",
    COALESCE(T2."DataDoProcesso", T0."U_DataDoProcesso") AS "DataDoProcesso",
    T0."DeposDate" AS "DataDaBaixa",
    COALESCE(T2."DataCancelamento", T0."U_DataCancelamento", CAST('1899-12-30' AS DATE)) AS "DataDoCancelamento",
    COALESCE(T2."NumeroDoResumoDeVenda", T0."U_NumeroRvRo") AS "NumeroDoResumoDeVenda",
    COALESCE(T2."Reconhecido", T0."U_Reconhecido", 0) AS "Reconhecido",
    COALESCE(T2."ConciliadoManual", T0."U_ConciliadoMan", 0) AS "ConciliadoManual",
    CASE WHEN T0."Deposited" = 'Y' THEN 1 ELSE 0 END AS "Baixado",
    COALESCE(T0."DepNum", 0) AS "DocBaixa",
    COALESCE(T2."MovimentoVendaId", T0."U_MovVendaId", 0) AS "MovimentoVendaId",
    COALESCE(T2."MovimentoPagamentoId", T0."U_MovPagamentoId", 0) AS "MovimentoPagamentoId",
    COALESCE(T2."Banco", T0."U_Banco") AS "Banco",
    COALESCE(T2."Agencia", T0."U_Agencia") AS "Agencia",
    COALESCE(T2."ContaCorrente", T0."U_ContaCorrente") AS "ContaCorrente",
    COALESCE(T2."NumeroDoProcessoDeChargeBack", T0."U_NrProcessoCbk") AS "NumeroDoProcessoDeChargeBack",
    COALESCE(T2."MotivoCancelamento", T0."U_MotivoCancelamento") AS "MotivoDoCancelamento",
    COALESCE(T2."OrigemCancelamento", T0."U_OrigemCancelamento") AS "OrigemDoCancelamento",
    T0."Project" AS "Projeto",
    T1."Comments" AS "Historico"
FROM "OCRH" T0
INNER JOIN "ORCT" T1 ON T1."DocEntry" = T0."RctAbs"
LEFT JOIN "IV_IB_ComprovanteDeCartao" T2 ON T2."ComprovanteId" = T0."AbsId"
WHERE T1."Canceled" = 'N'
