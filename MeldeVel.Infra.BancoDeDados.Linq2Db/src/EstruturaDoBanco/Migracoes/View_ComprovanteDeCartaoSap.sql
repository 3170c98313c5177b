-- View of the card receipts of SAP, one row per instalment of the credit-card management (OCRH) of
-- an incoming payment (ORCT) that is not cancelled, with the reconciliation fields that OCRH keeps
-- for it (its U_ user fields). Id is the instalment (AbsId), DocNumero the payment's number; the
-- receipt number, instalment and due date fall back on SAP's own voucher, instalment order and
-- payment date while reconciliation has not set them; a receipt not cancelled has SAP's empty date
-- (1899-12-30) as its cancellation date, which the not-cancelled filter compares; Baixado, DocBaixa
-- and DataDaBaixa are the instalment's deposit. The same text runs on SQL Server and on HANA; it is
-- embedded under the names of the 2018 and 2019 migrations that recreate it.
CREATE VIEW "IV_IB_View_ComprovanteDeCartaoSap" AS
SELECT
    T0."AbsId" AS "Id",
    T1."DocNum" AS "DocNumero",
    COALESCE(T1."BPLId", 0) AS "FilialId",
    T1."CardCode" AS "CodigoDoParceiro",
    T1."CardName" AS "NomeDoParceiro",
    COALESCE(T0."U_Comprovante", T0."VoucherNum") AS "Comprovante",
    T0."U_NumeroDocNsu" AS "NumeroDoDocNsu",
    COALESCE(T0."U_Parcela", CAST(ROW_NUMBER() OVER (PARTITION BY T0."RctAbs", T0."RcptLineId" ORDER BY T0."PayDate", T0."AbsId") AS NVARCHAR(20))) AS "Parcela",
    T0."CreditSum" AS "ValorDaParcela",
    T1."DocDate" AS "DataDoDocumento",
    COALESCE(T1."U_DtTransacaoCartao", T1."DocDate") AS "DataTransacaoCartao",
    COALESCE(T0."U_DataDeVencimento", T0."PayDate") AS "DataDeVencimento",
    T0."U_DataDoRvRo" AS "DataDoResumoDeVenda",
    T0."U_DataReconhecimento" AS "DataDoReconhecimento",
    T0."U_DataDoProcesso" AS "DataDoProcesso",
    T0."DeposDate" AS "DataDaBaixa",
    COALESCE(T0."U_DataCancelamento", CAST('1899-12-30' AS DATE)) AS "DataDoCancelamento",
    T0."U_NumeroRvRo" AS "NumeroDoResumoDeVenda",
    COALESCE(T0."U_Reconhecido", 0) AS "Reconhecido",
    COALESCE(T0."U_ConciliadoMan", 0) AS "ConciliadoManual",
    CASE WHEN T0."Deposited" = 'Y' THEN 1 ELSE 0 END AS "Baixado",
    COALESCE(T0."DepNum", 0) AS "DocBaixa",
    COALESCE(T0."U_MovVendaId", 0) AS "MovimentoVendaId",
    COALESCE(T0."U_MovPagamentoId", 0) AS "MovimentoPagamentoId",
    T0."U_Banco" AS "Banco",
    T0."U_Agencia" AS "Agencia",
    T0."U_ContaCorrente" AS "ContaCorrente",
    T0."U_NrProcessoCbk" AS "NumeroDoProcessoDeChargeBack",
    T0."U_MotivoCancelamento" AS "MotivoDoCancelamento",
    T0."U_OrigemCancelamento" AS "OrigemDoCancelamento",
    T0."Project" AS "Projeto",
    T1."Comments" AS "Historico"
FROM "OCRH" T0
INNER JOIN "ORCT" T1 ON T1."DocEntry" = T0."RctAbs"
WHERE T1."Canceled" = 'N'
