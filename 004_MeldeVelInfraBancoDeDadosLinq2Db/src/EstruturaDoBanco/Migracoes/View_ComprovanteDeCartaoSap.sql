-- View of the card receipts of SAP: the credit-card lines (RCT3) of the incoming payments (ORCT) that
-- are not cancelled. The same text runs on SQL Server and on HANA; it is embedded under the name of
-- each migration that recreates it.
CREATE VIEW "IV_IB_View_ComprovanteDeCartaoSap" AS
SELECT
    T0."DocEntry" AS "NumeroInterno",
    T0."DocNum" AS "NumeroDoDocumento",
    T0."DocDate" AS "DataDoDocumento",
    T0."CardCode" AS "CodigoDoCliente",
    T0."CardName" AS "NomeDoCliente",
    T1."LineID" AS "Linha",
    T1."CreditCard" AS "CodigoDoCartao",
    T2."CardName" AS "NomeDoCartao",
    T1."VoucherNum" AS "NumeroDoComprovante",
    T1."NumOfPmnts" AS "QuantidadeDeParcelas",
    T1."FirstDue" AS "PrimeiroVencimento",
    T1."CreditSum" AS "Valor"
FROM "ORCT" T0
INNER JOIN "RCT3" T1 ON T1."DocNum" = T0."DocEntry"
INNER JOIN "OCRC" T2 ON T2."CreditCard" = T1."CreditCard"
WHERE T0."Canceled" = 'N'
