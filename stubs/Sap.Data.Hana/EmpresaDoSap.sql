-- Part of the Sap.Data.Hana stand-in: an SAP Business One company on the database stand-in. It makes
-- the company schema (psql variable empresa) hold the SAP tables and columns that the programs' own
-- queries name, typed as SAP types them and with no business rows (linq2db mappings of SAP objects,
-- the SQL of MeldeVel.Infra.BancoDeDados.Linq2Db's repositories and migrations, the document tables of each document type), and what
-- every SAP company holds: its row of OADM and ADM1 (company details and address), the installation
-- row of CINF and the manager user in OUSR; and, in SBOCOMMON, the SLD address (SLIC) and the company
-- in the list of companies (SRGC). The user fields that the add-on creates itself (UserFieldsMD) are
-- left to the DI API. Tables that already exist (TortaRia.Infra.Bd.Teste's test tables) keep their columns and get the
-- missing ones.
--   psql -h 127.0.0.1 -p 54329 -U postgres -d tortaria -q -v ON_ERROR_STOP=1 -v empresa=SBO_TESTE -f stubs/Sap.Data.Hana/EmpresaDoSap.sql
SET client_min_messages TO warning;
CREATE SCHEMA IF NOT EXISTS :"empresa";
SET search_path TO :"empresa";

-- tabela('T U ...', 'c1 type, c2 type, ...'): the tables T, U, ... with, at least, those columns.
CREATE PROCEDURE pg_temp.tabela(nomes text, colunas text) LANGUAGE plpgsql AS $$
DECLARE
  nome text;
  coluna text;
BEGIN
  FOREACH nome IN ARRAY string_to_array(nomes, ' ') LOOP
    EXECUTE format('CREATE TABLE IF NOT EXISTS %I ()', nome);
    FOREACH coluna IN ARRAY regexp_split_to_array(colunas, ',\s*(?![^(]*\))') LOOP
      EXECUTE format('ALTER TABLE %I ADD COLUMN IF NOT EXISTS %I %s', nome, split_part(coluna, ' ', 1), substr(coluna, strpos(coluna, ' ') + 1));
    END LOOP;
  END LOOP;
END $$;

CALL pg_temp.tabela('ADM1', 'AddrType varchar(100), Block varchar(100), Building varchar(100),
  City varchar(100), Country varchar(3), State varchar(3), Street varchar(100), StreetNo varchar(100),
  ZipCode varchar(20)');
CALL pg_temp.tabela('ATC1', 'AbsEntry integer, FileExt varchar(10), FileName varchar(254),
  srcPath varchar(254), trgtPath varchar(254)');
CALL pg_temp.tabela('BOT1', 'AbsEntry integer, BOEAbs integer, BOENumber integer');
CALL pg_temp.tabela('BPL1', 'BPLId integer, DstState varchar(3), IENumber varchar(32)');
CALL pg_temp.tabela('BTF1', 'Account varchar(15), BalDueCred numeric(19,6), BalDueDeb numeric(19,6),
  BaseRef varchar(100), BatchNum integer, BPLId integer, Closed varchar(1), ContraAct varchar(15),
  CreatedBy integer, Credit numeric(19,6), DebCred varchar(1), Debit numeric(19,6), DueDate timestamp,
  ExtrMatch integer, Line_ID integer, LineMemo varchar(254), LineType integer, ObjType integer,
  OcrCode2 varchar(20), OcrCode3 varchar(20), OcrCode4 varchar(20), OcrCode5 varchar(20),
  ProfitCode varchar(20), Project varchar(20), Ref1 varchar(100), Ref2 varchar(100), Ref3Line varchar(100),
  RefDate timestamp, ShortName varchar(50), SourceLine integer, TaxDate timestamp, TransId integer,
  TransType integer');
CALL pg_temp.tabela('CDC1', 'CdcCode varchar(8), Discount numeric(19,6), NumOfDays integer');
CALL pg_temp.tabela('CINF', 'EnbSgmnAct varchar(1), InstallNo varchar(20), Version integer');
CALL pg_temp.tabela('CRD1', 'Address varchar(50), AddrType varchar(100), AdresType varchar(1),
  Block varchar(100), Building varchar(2000), CardCode varchar(15), City varchar(100), Country varchar(3),
  County varchar(100), State varchar(3), Street varchar(100), StreetNo varchar(100), ZipCode varchar(20)');
CALL pg_temp.tabela('CRD2', 'CardCode varchar(15), PymCode varchar(15)');
CALL pg_temp.tabela('CRD7', 'Address varchar(50), AddrType varchar(1), CardCode varchar(25),
  TaxId0 varchar(100), TaxId1 varchar(100), TaxId3 varchar(100), TaxId4 varchar(100), TaxId5 varchar(100)');
CALL pg_temp.tabela('CSHS', 'ColID integer, FormID varchar(20), IndexID integer, ItemID varchar(50),
  QueryId integer');
CALL pg_temp.tabela('CUFD', 'AliasID varchar(50), Descr varchar(80), Dflt varchar(254), EditSize smallint,
  EditType varchar(1), FieldID smallint, LinkedTo varchar(20), NotNull varchar(1), RTable varchar(20),
  SizeID smallint, TableID varchar(20), TypeID varchar(1), ValorPadrao varchar(254)');
CALL pg_temp.tabela('DPO15', 'BaseNetSc numeric(19,6), DocEntry integer, DpApplNetS numeric(19,6),
  LineNum integer, ObjType varchar(20), PaidNetSc numeric(19,6)');
CALL pg_temp.tabela('DSC1', 'AbsEntry integer, Account varchar(50), AccountChk varchar(1),
  AcctName varchar(250), BankCode varchar(30), Branch varchar(50), BranchChk varchar(5), Country varchar(3),
  GLAccount varchar(15), GLIntriAct varchar(15)');
CALL pg_temp.tabela('HEM10', 'BPLId integer, empID integer');
CALL pg_temp.tabela('HEM5', 'Branch varchar(1), Dept varchar(1), Manager varchar(1), Object varchar(20),
  Peer varchar(1), Subord varchar(1), Team varchar(1), empID integer');
CALL pg_temp.tabela('HLD1', 'EndDate timestamp, HldCode varchar(20), Rmrks varchar(50), StrDate timestamp');
CALL pg_temp.tabela('HTM1', 'empID integer, teamID integer');
CALL pg_temp.tabela('INV1 RIN1 DPI1 PCH1 RPC1 DPO1', 'Currency varchar(3), DocEntry integer,
  Dscription varchar(100), ItemCode varchar(50), LineNum integer, LineStatus varchar(1),
  LineTotal numeric(19,6), ObjType integer, Price numeric(19,6), Quantity numeric(19,6)');
CALL pg_temp.tabela('INV12 RIN12 DPI12 PCH12 RPC12 DPO12', 'AddrTypeS varchar(100), BlockS varchar(100),
  BuildingS varchar(254), CityS varchar(100), CountryS varchar(3), County varchar(50), CountyB varchar(50),
  DocEntry integer, ObjectType integer, StateB varchar(3), StateS varchar(3), StreetNoS varchar(100),
  StreetS varchar(100), TaxId0 varchar(50), TaxId4 varchar(50), ZipCodeS varchar(20), AddrTypeB varchar(100),
  BlockB varchar(100), BuildingB varchar(254), CityB varchar(100), CountryB varchar(3), StreetB varchar(100),
  StreetNoB varchar(100), ZipCodeB varchar(20)');
CALL pg_temp.tabela('INV5 RIN5 DPI5 PCH5 RPC5 DPO5', 'AbsEntry integer, Category varchar(1),
  Doc1LineNo integer, LineNum integer, Rate numeric(19,6), TaxbleAmnt numeric(19,6), WTAmnt numeric(19,6),
  WTCode varchar(4)');
CALL pg_temp.tabela('INV6 RIN6 DPI6 PCH6 RPC6 DPO6', 'DocEntry integer, DueDate timestamp, InstlmntID integer,
  InsTotal numeric(19,6), InsTotalFC numeric(19,6), InstPrcnt numeric(19,6), ObjType varchar(20),
  Paid numeric(19,6), PaidFC numeric(19,6), PaidToDate numeric(19,6), Status varchar(1),
  U_InformacaoCobranca varchar(500), U_ParcelamentoCartao integer, WTSum numeric(19,6)');
CALL pg_temp.tabela('RIN6 DPI6 PCH6 RPC6 DPO6', 'U_IB_FormaPgto varchar(50), U_IB_GerarBoleto varchar(1)');
CALL pg_temp.tabela('RPC6', 'U_CodigoDeBarras varchar(254), U_IB_TipoImposto varchar(7), U_IV_Desconto numeric(19,6),
  U_LinhaDigitavel varchar(60), U_QrCodePix text, U_TipoTransfRealizar integer');
CALL pg_temp.tabela('PCH6 DPO6', 'U_CodigoDeBarras varchar(254), U_IV_Desconto numeric(19,6),
  U_LinhaDigitavel varchar(60), U_QrCodePix text, U_TipoTransfRealizar integer');
CALL pg_temp.tabela('ITR1', 'ReconNum integer, TransId integer, TransRowId integer, SrcObjTyp varchar(20),
  SrcObjAbs integer, ReconSum numeric(19,6), InstID integer');
CALL pg_temp.tabela('JDT1', 'Account varchar(30), BalDueCred numeric(19,6), BalDueDeb numeric(19,6),
  BalFcDeb numeric(19,6), BaseRef varchar(11), BPLId integer, Closed varchar(1), ContraAct varchar(15),
  CreatedBy integer, Credit numeric(19,6), DebCred varchar(1), Debit numeric(19,6), DueDate timestamp,
  ExtrMatch integer, FCCredit numeric(19,6), FCCurrency varchar(20), FCDebit numeric(19,6), Line_ID integer,
  LineMemo varchar(50), LineType integer, ObjType integer, OcrCode2 varchar(20), OcrCode3 varchar(20),
  OcrCode4 varchar(20), OcrCode5 varchar(20), ProfitCode varchar(20), Project varchar(100), Ref1 varchar(100),
  Ref2 varchar(100), Ref3Line varchar(100), RefDate timestamp, ShortName varchar(15), SourceLine smallint,
  TaxDate timestamp, TransId integer, TransType varchar(20), U_InformacaoCobranca varchar(500),
  BPLName varchar(100), BalFcCred numeric(19,6), PayBlock varchar(1), UserSign smallint');
CALL pg_temp.tabela('NFN1', 'BPLId integer, Model varchar(20), SeqCode integer, SeqName varchar(60)');
CALL pg_temp.tabela('NNM1', 'DocSubType varchar(2), ObjectCode varchar(20), Series integer,
  SeriesName varchar(8)');
CALL pg_temp.tabela('OACP', 'AbsEntry integer, LinkAct_1 varchar(15), LinkAct_2 varchar(15),
  PeriodCat varchar(3)');
CALL pg_temp.tabela('OACT', 'AcctCode varchar(15), AcctName varchar(100), ActCurr varchar(3),
  ActId varchar(20), ActType varchar(1), BPLId integer, CfwRlvnt varchar(1), CurrTotal numeric(19,6),
  Finanse varchar(1), FrozenFor varchar(1), FrozenFrom timestamp, FrozenTo timestamp, Levels integer,
  LocManTran varchar(1), Postable varchar(1), ValidFor varchar(1), ValidFrom timestamp, ValidTo timestamp,
  VATRegNum varchar(32)');
CALL pg_temp.tabela('OADM', 'CompnyName varchar(100), Country varchar(3), HldCode varchar(20),
  MainCurncy varchar(3), MltpBrnchs varchar(1), RateDec smallint, RevOffice varchar(100), SumDec smallint,
  TaxIdNum varchar(32)');
CALL pg_temp.tabela('OADP', 'AttachPath varchar(254)');
CALL pg_temp.tabela('OBNK', 'AcctCode varchar(15), AcctName varchar(100), BankMatch integer,
  CardCode varchar(15), CardName varchar(100), CredAmnt numeric(19,6), DebAmount numeric(19,6),
  DocNum varchar(30), DocNumType varchar(1), DueDate timestamp, ExternCode varchar(50), Memo varchar(254),
  ObjCrtType integer, Ref varchar(27), Sequence integer, StatemNo integer, VisOrder integer');
CALL pg_temp.tabela('OBOE', 'Address varchar(254), BarcodeNum varchar(120), BarcodeRep varchar(100),
  BoeAcct varchar(15), BoeKey integer, BoeNum integer, BoeStatus varchar(1), BoeSum numeric(19,6),
  BoeSumSC numeric(19,6), BoeType varchar(1), BPBankAct varchar(50), BPBankBrnc varchar(50),
  BPBankCod varchar(30), BPBankCtr varchar(3), BPBankNam varchar(250), BPLId integer, CardCode varchar(15),
  CardName varchar(100), Comments varchar(254), CreateDate timestamp, DataSource varchar(1),
  DueDate timestamp, OurNum integer, OurNumChk varchar(1), PayMethCod varchar(15), PmntDate timestamp,
  PmntNum integer, PymMethNam varchar(100), Signature varchar(155), TaxDate timestamp,
  TotalWords varchar(100), PostType varchar(1), U_CodigoBarras varchar(60), U_CodigoDaReceita varchar(60),
  U_CodigoDoContrato integer, U_LinhaDigitavel varchar(60), U_SituacaoDoBoleto integer, U_TipoBoleto integer,
  U_TipoMeioPagamento integer, U_TipoTransf integer, U_Vencimento timestamp');
CALL pg_temp.tabela('OBOT', 'AbsEntry integer, PostDate timestamp, StatusTo varchar(1), TranDate timestamp,
  TransId integer');
CALL pg_temp.tabela('OBPL', 'AddrType varchar(100), AliasName varchar(2000), Block varchar(100),
  BPLId integer, BPLName varchar(100), Building varchar(100), City varchar(100), Country varchar(3),
  Disabled varchar(1), RevOffice varchar(100), State varchar(3), Street varchar(100), StreetNo varchar(100),
  TaxIdNum varchar(32), ZipCode varchar(20)');
CALL pg_temp.tabela('OBTF', 'BaseRef varchar(100), BatchNum integer, BtfStatus varchar(1), CreatedBy integer,
  DataSource varchar(1), DueDate timestamp, LocTotal numeric(19,6), Memo varchar(254), Number integer,
  ObjType integer, OrignCurr varchar(3), Project varchar(20), Ref1 varchar(100), Ref2 varchar(100),
  Ref3 varchar(100), RefDate timestamp, TaxDate timestamp, TransId integer, TransType integer');
CALL pg_temp.tabela('OCDC', 'Code varchar(8), TableDesc varchar(30)');
CALL pg_temp.tabela('OCFT', 'CFWId integer, JDTId integer, JDTLineId integer');
CALL pg_temp.tabela('OCFW', 'CFWId integer, CFWName varchar(100), Postable varchar(1)');
CALL pg_temp.tabela('OCHH', 'Canceled varchar(1), CardCode varchar(15), CheckDate timestamp, CheckKey integer,
  CheckSum numeric(19,6), DpstAbs integer, RcptDate timestamp, RcptNum integer');
CALL pg_temp.tabela('OCNT', 'AbsId integer, Country varchar(3), IbgeCode varchar(10), Name varchar(100),
  State varchar(3)');
CALL pg_temp.tabela('OCPR', 'CardCode varchar(15), Cellolar varchar(50), CntctCode integer,
  E_MailL varchar(100), FirstName varchar(50), LastName varchar(50), MiddleName varchar(50), Name varchar(90),
  Tel1 varchar(20), Tel2 varchar(20), U_EhBeneficPag smallint, U_TX_IdFiscalAut varchar(32)');
CALL pg_temp.tabela('OCRB', 'ABARoutNum varchar(25), AbsEntry integer, Account varchar(50),
  AcctName varchar(250), BankCode varchar(30), Branch varchar(50), BranchChk varchar(5), CardCode varchar(15),
  ControlKey varchar(2), Country varchar(3), IBAN varchar(50), U_ChavePix varchar(100),
  U_TipoChavePix integer, U_TipoConta integer');
CALL pg_temp.tabela('OCRC', 'AcctCode varchar(15), CardName varchar(30), CreditCard smallint');
CALL pg_temp.tabela('OCRD', 'AliasName varchar(2000), Balance numeric(19,6), BankCode varchar(30),
  BillToDef varchar(50), CardCode varchar(15), CardFName varchar(100), CardName varchar(100),
  CardType varchar(1), Cellular varchar(50), CntctPrsn varchar(90), CreateDate timestamp, Currency varchar(3),
  DflAccount varchar(50), DflBranch varchar(50), Discount numeric(19,6), E_Mail varchar(100),
  Free_Text varchar(2000), frozenFor varchar(1), GroupCode smallint, IntrstRate numeric(19,6),
  LicTradNum varchar(32), Phone1 varchar(20), Phone2 varchar(20), State1 varchar(3),
  U_AutorizacaoCobranca integer, U_IdentificadorExtrato varchar(100), VatIdUnCmp varchar(32),
  BankCtlKey varchar(2), DocEntry integer, ObjType varchar(20)');
CALL pg_temp.tabela('OCRG', 'GroupCode integer, GroupName varchar(100)');
CALL pg_temp.tabela('OCRH', 'AbsId integer, CardCode varchar(15), CardName varchar(100), CardValid timestamp,
  Canceled varchar(1), CrdCardNum varchar(64), CreditCard smallint, CreditSum numeric(19,6),
  CrTypeCode smallint, DepNum integer, DeposDate timestamp, Deposited varchar(1), NumOfPmnts smallint,
  PayDate timestamp, Project varchar(20), RcptLineId integer, RctAbs integer, VoucherNum varchar(27),
  U_Agencia varchar(10), U_Banco varchar(5), U_Comprovante varchar(20), U_ConciliacaoPagId integer,
  U_ConciliacaoVendaId integer, U_ConciliadoMan integer, U_ContaCorrente varchar(20),
  U_DataCancelamento timestamp, U_DataDeVencimento timestamp, U_DataDoProcesso timestamp,
  U_DataDoRvRo timestamp, U_DataReconhecimento timestamp, U_MotivoCancelamento varchar(1000),
  U_MovPagamentoId integer, U_MovVendaId integer, U_NrProcessoCbk varchar(20), U_NumeroDocNsu varchar(20),
  U_NumeroRvRo varchar(20), U_OrigemCancelamento varchar(100), U_Parcela varchar(2),
  U_ParcelaLegado varchar(20), U_Reconhecido integer');
CALL pg_temp.tabela('OCRN', 'CurrCode varchar(3), CurrName varchar(20)');
CALL pg_temp.tabela('OCRP', 'CreditCard smallint, CrTypeCode smallint, CrTypeName varchar(30),
  InstalMent varchar(1)');
CALL pg_temp.tabela('OCRY', 'Code varchar(3), Name varchar(100)');
CALL pg_temp.tabela('OCST', 'Code varchar(3), Country varchar(3), Name varchar(100)');
CALL pg_temp.tabela('OCTG', 'DiscCode varchar(8), GroupNum integer, InstNum integer, LatePyChrg numeric(19,6),
  PymntGroup varchar(100), VolumDscnt numeric(19,6)');
CALL pg_temp.tabela('ODIM', 'DimActive varchar(1), DimCode integer, DimDesc varchar(30),
  DimName varchar(30)');
CALL pg_temp.tabela('ODPS', 'BanckAcct varchar(15), BPLId integer, ComissAct varchar(15),
  ComissDate timestamp, Comission numeric(19,6), DeposDate timestamp, DeposId integer, DeposNum integer,
  DeposType varchar(1), Memo varchar(254), OcrCode varchar(8), OcrCode2 varchar(8), OcrCode3 varchar(8),
  OcrCode4 varchar(8), OcrCode5 varchar(8), TransAbs integer');
CALL pg_temp.tabela('ODSC', 'AbsEntry integer, BankCode varchar(30), BankName varchar(250),
  CountryCod varchar(3), SwiftNum varchar(50)');
CALL pg_temp.tabela('OFPR', 'AbsEntry integer, Code varchar(20), F_RefDate timestamp, PeriodStat varchar(1),
  T_RefDate timestamp');
CALL pg_temp.tabela('OHEM', 'empID integer, firstName varchar(30), jobTitle varchar(100),
  lastName varchar(30), middleName varchar(20), userId integer, dept integer, manager integer');
CALL pg_temp.tabela('OINV ORIN ODPI OPCH ORPC ODPO ORDR', 'Address varchar(254), AtcEntry integer,
  BPLId integer, CANCELED varchar(1), CardCode varchar(15), CardName varchar(100), Comments varchar(254),
  CtlAccount varchar(15), DiscPrcnt numeric(19,6), DocCur varchar(3), DocDate timestamp, DocDueDate timestamp,
  DocEntry integer, DocNum integer, DocRate numeric(19,6), DocStatus varchar(1), DocTotal numeric(19,6),
  DocTotalFC numeric(19,6), DocType varchar(1), FatherCard varchar(15), FatherType varchar(1),
  Footer varchar(254), GroupNum integer, Header varchar(254), Installmnt integer, Max1099 numeric(19,6),
  Model integer, NumAtCard varchar(100), ObjType varchar(20), PaidToDate numeric(19,6), PayBlock varchar(1),
  PeyMethod varchar(15), Project varchar(20), SeqCode integer, Serial integer, SeriesStr varchar(3),
  ShipToCode varchar(50), SlpCode integer, TaxDate timestamp, TransId integer, TrnspCode integer,
  U_BoeSavedByService integer, U_BoeServiceStatus integer, U_DanfePrintedByServ integer,
  U_DanfeServiceStatus integer, U_GenerateBoeByServ integer, U_IB_NumeroFaturaDDA varchar(20),
  U_TX_PDV_NF_21_22_Gerado smallint, U_WB_RouteNumber varchar(100), U_XmlServiceStatus integer,
  WTSum numeric(19,6)');
CALL pg_temp.tabela('OINV', 'isIns varchar(1), U_IB_ItemFluxo integer');
CALL pg_temp.tabela('ORIN', 'U_BoeStatus varchar(20), U_BoletoGeradoServ varchar(2), U_NrImpressaoNfe integer,
  U_TX_NDfe varchar(20)');
CALL pg_temp.tabela('ODPI', 'U_BoeStatus varchar(20), U_TX_NDfe varchar(20), U_IB_ItemFluxo integer');
CALL pg_temp.tabela('OPCH', 'U_BoeStatus varchar(20), U_BoletoGeradoServ varchar(2), U_NrImpressaoNfe integer,
  U_TX_NDfe varchar(20), U_IB_ItemFluxo integer');
CALL pg_temp.tabela('ORPC', 'U_BoeStatus varchar(20), U_BoletoGeradoServ varchar(2), U_NrImpressaoNfe integer,
  U_TX_NDfe varchar(20), OwnerCode integer, UserSign integer, VatSum numeric(19,6)');
CALL pg_temp.tabela('ODPO', 'U_BoeStatus varchar(20), U_BoletoGeradoServ varchar(2), U_NrImpressaoNfe integer,
  U_TX_NDfe varchar(20), DpmApplSc numeric(19,6), PaidSumSc numeric(19,6), U_IB_ItemFluxo integer');
CALL pg_temp.tabela('OPCH ODPO ORPC', 'CntctCode integer, OwnerCode integer, UserSign integer,
  VatSum numeric(19,6), U_IB_ItemFluxo integer, U_IdentificadorFgts varchar(30), U_TX_DctfReceita varchar(10)');
CALL pg_temp.tabela('ORDR', 'U_BoeStatus varchar(20), U_BoletoGeradoServ varchar(2), U_NrImpressaoNfe integer,
  U_TX_NDfe varchar(20)');
CALL pg_temp.tabela('OITM', 'ItemCode varchar(50), ItemName varchar(200), ItmsGrpCod varchar(20)');
CALL pg_temp.tabela('OITR', 'BPLId integer, BPLName varchar(100), Canceled varchar(1), InitObjTyp varchar(20),
  ReconNum integer');
CALL pg_temp.tabela('OJDT', 'BaseRef varchar(11), BatchNum integer, BtfStatus varchar(1), CreatedBy integer,
  DataSource varchar(1), DueDate timestamp, LocTotal numeric(19,6), Memo varchar(50), Number integer,
  ObjType integer, Project varchar(100), Ref1 varchar(11), RefDate timestamp, StornoToTr integer,
  TaxDate timestamp, TransCode varchar(20), TransCurr varchar(255), TransId integer, TransRate numeric(19,6),
  TransType varchar(20), SeriesStr varchar(3), UserSign smallint, VersionNum bigint, AtcEntry integer,
  OrignCurr varchar(3)');
CALL pg_temp.tabela('OMTH', 'MatchNum integer, MthAcctCod varchar(15)');
CALL pg_temp.tabela('ONFM', 'AbsEntry integer, NfmCode varchar(20), NfmDescrip varchar(254),
  NfmName varchar(100)');
CALL pg_temp.tabela('OOCR', 'Active varchar(1), DimCode integer, OcrCode varchar(8), OcrName varchar(30)');
CALL pg_temp.tabela('OPRJ', 'Active varchar(1), PrjCode varchar(20), PrjName varchar(100)');
CALL pg_temp.tabela('OPYM', 'Active varchar(1), BankTransf varchar(1), Descript varchar(200),
  PayMethCod varchar(30), Type varchar(1)');
CALL pg_temp.tabela('OQCN', 'CategoryId integer, CatName varchar(100)');
CALL pg_temp.tabela('ORCT', 'BoeAbs integer, BoeNum integer, BPLId integer, CardCode varchar(15),
  CardName varchar(100), CashAcct varchar(15), CashSum numeric(19,6), DocCurr varchar(3), DocDate timestamp,
  DocDueDate timestamp, DocEntry integer, DocNum integer, DocTotal numeric(19,6), JrnlMemo varchar(50),
  ObjType varchar(20), PrjCode varchar(20), TaxDate timestamp, TransId integer, Canceled varchar(1),
  Comments varchar(254), U_DtTransacaoCartao timestamp');
CALL pg_temp.tabela('ORTT', 'Currency varchar(3), DataSource varchar(1), Rate numeric(19,6),
  RateDate timestamp, UserSign smallint');
CALL pg_temp.tabela('OSHP', 'TrnspCode integer, TrnspName varchar(30)');
CALL pg_temp.tabela('OSLP', 'Active varchar(1), SlpCode integer, SlpName varchar(155)');
CALL pg_temp.tabela('OSTC', 'Code varchar(8), Name varchar(100), Rate numeric(19,6)');
CALL pg_temp.tabela('OTRC', 'TrnsCodDsc varchar(254), TrnsCode varchar(8)');
CALL pg_temp.tabela('OUGR', 'Allowences text, GroupId integer');
CALL pg_temp.tabela('OUPT', 'AbsId varchar(20), Action integer, FathId varchar(20), IsItem varchar(1),
  Levels integer, Name varchar(100), Options integer, VisOrder integer');
CALL pg_temp.tabela('OUQR', 'IntrnalKey integer, QCategory integer, QName varchar(100), QString text');
CALL pg_temp.tabela('OUSG', 'ID varchar(255), Usage varchar(20)');
CALL pg_temp.tabela('OUSR', 'ALLOWENCES text, USERID integer, U_NAME varchar(155), USER_CODE varchar(50),
  SUPERUSER varchar(1), FontSize integer');
CALL pg_temp.tabela('OUTB', 'TableName varchar(30), TableDescription varchar(60), TableType varchar(1)');
CALL pg_temp.tabela('OVPM', 'Address varchar(254), BPLId integer, BPLName varchar(100), Canceled varchar(1),
  CardCode varchar(15), CardName varchar(100), CashAcct varchar(15), CashSum numeric(19,6),
  DocCurr varchar(3), DocDate timestamp, DocDueDate timestamp, DocEntry integer, DocNum integer,
  DocRate numeric(19,6), DocTotal numeric(19,6), DocType varchar(1), JrnlMemo varchar(50),
  ObjType varchar(20), PrjCode varchar(20), TaxDate timestamp, TransId integer, BoeAbs integer,
  AtcEntry integer');
CALL pg_temp.tabela('OWHT', 'WTCode varchar(4), WTTypeId varchar(155)');
CALL pg_temp.tabela('OWTD', 'Inactive varchar(1), Rate numeric(19,6), WTCode varchar(4)');
CALL pg_temp.tabela('OWTT', 'WTThresh numeric(19,6), WTTypeId varchar(155)');
CALL pg_temp.tabela('RCT1', 'AcctNum varchar(35), BankCode varchar(20), Branch varchar(20), CheckAbs integer,
  CheckAct varchar(15), CheckNum integer, CheckSum numeric(19,6), CountryCod varchar(3), DocNum integer,
  DueDate timestamp, LineID integer, ObjType integer');
CALL pg_temp.tabela('RCT2', 'DocEntry integer, DocLine integer, DocNum integer, InstId integer,
  InvType varchar(20), ObjType varchar(20), SumApplied numeric(19,6)');
CALL pg_temp.tabela('RCT3', 'CreditAcct varchar(15), CreditCard smallint, CreditSum numeric(19,6),
  DocNum integer, FirstDue timestamp, LineID integer, NumOfPmnts smallint, VoucherNum varchar(20)');
CALL pg_temp.tabela('UGR1', 'GroupLink integer, PermId varchar(20), Permission varchar(1)');
CALL pg_temp.tabela('USR3', 'PermId varchar(20), Permission varchar(1), UserLink integer');
CALL pg_temp.tabela('USR6', 'BPLId integer, UserCode varchar(25)');
CALL pg_temp.tabela('USR7', 'GroupId integer, UserId integer');
CALL pg_temp.tabela('VPM2', 'DcntSum numeric(19,6), DocEntry integer, DocLine integer, DocNum integer,
  InstId integer, InvType varchar(20), SumApplied numeric(19,6), AppliedSys numeric(19,6)');
CALL pg_temp.tabela('WTD3', 'DateFrom timestamp, DateTo timestamp, KeyPart1 varchar(32), WTCode varchar(4)');
CALL pg_temp.tabela('@ASPBZ_CNAB_LAYOUT', 'Code varchar(30), U_cdBanco varchar(10), U_nmBanco varchar(100),
  U_numCart varchar(30), U_TamLay varchar(20)');
CALL pg_temp.tabela('@ASPBZ_CNAB_LAYOUT1', 'Code varchar(30), LineId varchar(10), U_Ativo varchar(1),
  U_nmCampo varchar(100), U_psIni varchar(10), U_Sessao varchar(30), U_Tamanho varchar(10)');
CALL pg_temp.tabela('@DRARORIO_IB_CARTEIRA', 'Code integer, CreateDate timestamp, U_Agencia varchar(20),
  U_BcEmBol varchar(1), U_BcGerNum varchar(1), U_BPLID integer, U_CamRem varchar(250), U_CamRet varchar(250),
  U_CodBanco varchar(10), U_CodCart varchar(30), U_CodCed varchar(30), U_Conta varchar(30),
  U_CtBanco varchar(30), U_CtTaxas varchar(30), U_CtTitDes varchar(30), U_CtTrans varchar(30),
  U_DesCart varchar(100), U_DiasCobJuros integer, U_DiasCobMulta integer, U_DtBai integer,
  U_FlagTrans varchar(1), U_ForArq varchar(100), U_InstCai varchar(250), U_NNumFin varchar(30),
  U_NNumIni varchar(30), U_NNumUlt varchar(30), U_NomArq varchar(100), U_NumCart varchar(30),
  U_PrDesc numeric(19,6), U_PrJuros numeric(19,6), U_PrMulta numeric(19,6), U_SeqRem integer,
  U_Soma_Tax varchar(1), U_TamLay varchar(20), U_TpCarteira integer, U_TpEnd varchar(20),
  U_TpLayRem varchar(30), U_TpLayRet varchar(30), U_VlDesc numeric(19,6), U_VlJuros numeric(19,6),
  U_VlMulta numeric(19,6)');
CALL pg_temp.tabela('@DRARORIO_IB_TITULOS1', 'Code integer, U_BPLID integer, U_CardCode varchar(30),
  U_CardName varchar(200), U_DocEntry integer, U_NumNf varchar(30), U_ObjType integer, U_Parcela integer,
  U_Valor numeric(19,6)');
CALL pg_temp.tabela('@LGNFECONF', 'Code varchar(50), U_BPLId integer, U_PathDANFE varchar(254),
  U_PathPDF varchar(254)');
CALL pg_temp.tabela('@LGNFEREF', 'Code varchar(50), U_Chave varchar(44), U_CodRet varchar(10),
  U_CodStat integer, U_DocEntry integer, U_DtaGeracao timestamp, U_Model integer, U_ObjType varchar(20),
  U_Protocolo varchar(50), U_Recibo varchar(50)');
CALL pg_temp.tabela('@LGNFEXML', 'Code varchar(50), U_DocEntry integer, U_ObjType varchar(20),
  U_XMLCancelamento text, U_XMLNFe text, U_XMLRecibo text');
CALL pg_temp.tabela('@LGONFSREF', 'Code varchar(50), U_Chave varchar(100), U_CodRet varchar(10),
  U_CodStat integer, U_DocEntry integer, U_DtaProt timestamp, U_LinkNFS varchar(254), U_Model integer,
  U_ObjType varchar(20), U_Protocolo varchar(50), U_SerialNFSe varchar(50), U_SerialRPS varchar(50)');
CALL pg_temp.tabela('@SKILL_NOFSNFSE001', 'U_CdProtocoloNFSE varchar(50), U_CdStatus varchar(10),
  U_HoraEmiss varchar(10), U_NrDocEntry integer, U_NrNFSE varchar(50), U_NrRetNFSE varchar(100),
  U_NrRPS varchar(50)');
CALL pg_temp.tabela('@SKL25NFE', 'U_cdErro varchar(10), U_ChaveAcesso varchar(44), U_DocEntry integer,
  U_inStatus varchar(10), U_ProtAut varchar(254), U_tipoDocumento varchar(2)');
CALL pg_temp.tabela('@SPBZ_IB_TITULOS', 'Code integer, U_Agrup varchar(1), U_BaiManu varchar(1),
  U_BPLID integer, U_Cancelad varchar(1), U_CardCode varchar(30), U_CardName varchar(200),
  U_CodCart varchar(30), U_Confirm varchar(1), U_CrEntry integer, U_Demo varchar(250), U_DescDupl varchar(1),
  U_DocEntry integer, U_DtGer timestamp, U_DtLanc timestamp, U_DtVenc timestamp, U_Enviado varchar(1),
  U_EspecCod varchar(20), U_Especie varchar(100), U_Gerado varchar(1), U_IdEmp varchar(30),
  U_LinhaDig varchar(100), U_LiqCartor varchar(1), U_Liquida varchar(1), U_NossoNum varchar(30),
  U_NumNf varchar(30), U_ObjType varchar(20), U_Parcela integer, U_Rejeit varchar(1), U_Valor numeric(19,6),
  U_VlBruto numeric(19,6), U_VlDesc numeric(19,6), U_VlImp numeric(19,6)');

-- A user field that the add-on creates itself (migration 20220215170654), made here as well: the view
-- of paid instalments that the migrations recreate from 20190121135401 on reads it.
CALL pg_temp.tabela('VPM2', 'U_TipoDeJurosId varchar(7)');

-- User fields that the programs read and that no code of theirs creates: the slip generation's
-- attempts on the documents, the account's operation on bank accounts, the collection authorisation
-- check on payment methods.
CALL pg_temp.tabela('OINV ORIN ODPI OPCH ORPC ODPO ORDR', 'U_NrTentaGerarBoleto integer');
CALL pg_temp.tabela('DSC1 OCRB', 'U_IB_Operacao varchar(20)');
CALL pg_temp.tabela('OPYM', 'U_VerificarAutorizacaoCobranca integer');

-- The NFS-e print query of the documents, a field of the company's fiscal add-on (U_TX_, beside the
-- U_TX_DtComp, U_TX_Just, ... that TortaRia.Infra.Bd.Teste's first-commit document tables hold and no code here makes):
-- no code here writes it, and the add-on makes it only for a contract that carries the query to its
-- slips (GravarQueryNfseNoBoleto), while the receivables template e-mail reads it for every invoice.
CALL pg_temp.tabela('OINV ORIN ODPI OPCH ORPC ODPO ORDR', 'U_TX_QueryPrint varchar(250)');

-- The company's decimal places, which the write-offs and payments round by: amounts (SumDec) 2, as the
-- real's cents and the first commit's own default for a company that gives none
-- (CasasDecimaisPadraoDeValores in ServicoDeParcela and PagamentoManual); rates (RateDec) 4, as the
-- first commit's company data (DadosDeDetalheDaEmpresaParaTeste: CasasDecimaisDeValores = 2,
-- CasasDecimaisDeTaxas = 4). No program reads the other places (PriceDec, QtyDec, ...).
INSERT INTO "OADM" ("CompnyName", "Country", "MainCurncy", "SumDec", "RateDec") SELECT :'empresa', 'BR', 'R$', 2, 4
  WHERE NOT EXISTS (SELECT 1 FROM "OADM");
INSERT INTO "ADM1" ("Country") SELECT 'BR' WHERE NOT EXISTS (SELECT 1 FROM "ADM1");
DELETE FROM "CINF";
INSERT INTO "CINF" ("InstallNo", "Version") VALUES ('0000123456', 1000190);
INSERT INTO "OUSR" ("USERID", "USER_CODE", "U_NAME", "SUPERUSER", "FontSize")
  SELECT (SELECT COALESCE(MAX("USERID"), 0) + 1 FROM "OUSR"), 'manager', 'manager', 'Y', 10
  WHERE NOT EXISTS (SELECT 1 FROM "OUSR" WHERE "USER_CODE" = 'manager');

-- The common database of the installation: the SLD address and the list of companies.
CREATE SCHEMA IF NOT EXISTS "SBOCOMMON";
SET search_path TO "SBOCOMMON";
CALL pg_temp.tabela('SLIC', 'LSRV varchar(254)');
CALL pg_temp.tabela('SRGC', 'cmpName varchar(100), dbName varchar(100), versStr varchar(50)');
DELETE FROM "SLIC";
INSERT INTO "SLIC" ("LSRV") VALUES ('https://127.0.0.1:40000');
INSERT INTO "SRGC" ("dbName", "cmpName", "versStr") SELECT :'empresa', :'empresa', '1000190'
  WHERE NOT EXISTS (SELECT 1 FROM "SRGC" WHERE "dbName" = :'empresa');
