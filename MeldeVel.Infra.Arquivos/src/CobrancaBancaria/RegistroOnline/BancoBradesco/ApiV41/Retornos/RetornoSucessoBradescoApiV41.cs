/*
 * Data shapes for three kinds of successful V41 response. The first is a registration result whose
 * fields are nearly all strings. The second is a query result typed as int, long and decimal. The
 * third is a cancel-or-change result with a code, numeric status, transaction and message. None
 * carries mapping attributes, so each property binds to the JSON key of its own name, and renaming
 * one changes what it reads.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV41.Retornos;

/// <summary>
/// Keeping fields as strings preserves values exactly as sent, leading zeros included, and accepts
/// any text without a conversion failure.
/// </summary>
public class RetornoSucessoBradescoApiV41
{

    /// <summary>
    /// Binding is by name rather than position, so reordering these properties does not change what
    /// is read.
    /// </summary>
    public string cidtfdProdCobr { get; set; }
    public string cnegocCobr { get; set; }
    public string cpssoaJuridContr { get; set; }
    public string ctpoContrNegoc { get; set; }
    public string nseqContrNegoc { get; set; }
    public string cprodtServcOper { get; set; }
    public string ctitloCobrCdent { get; set; }
    public string tp08Reg1 { get; set; }
    public string agencCred10 { get; set; }
    public string ctaCred10 { get; set; }
    public string digCred10 { get; set; }
    public string cip10 { get; set; }
    public string codStatus10 { get; set; }
    public string status10 { get; set; }
    public string cedente10 { get; set; }
    public string endCedente10 { get; set; }
    public string nroEndCed10 { get; set; }
    public string comEndCed10 { get; set; }
    public string baiCedente10 { get; set; }
    public string cepEndCed10 { get; set; }
    public string cepcCedente10 { get; set; }
    public string cidCedente10 { get; set; }
    public string ufCedente10 { get; set; }
    public string razCredt10 { get; set; }
    public string nomeSacado10 { get; set; }
    public string cnpjSacado10 { get; set; }
    public string endSacado10 { get; set; }
    public string baiSacado10 { get; set; }
    public string cidSacado10 { get; set; }
    public string ufSacado10 { get; set; }
    public string cepSacado10 { get; set; }
    public string cepcSacado10 { get; set; }
    public string cebp10 { get; set; }
    public string debitoAuto10 { get; set; }
    public string aceite10 { get; set; }
    public string enderecoEma10 { get; set; }
    public string nomeSacador10 { get; set; }
    public string cnpjSacador10 { get; set; }
    public string endSacador10 { get; set; }
    public string cidSacador10 { get; set; }
    public string ufSacador10 { get; set; }
    public string cepSacador10 { get; set; }
    public string cepcSacador10 { get; set; }
    public string tp08Reg2 { get; set; }
    public string cense10 { get; set; }
    public string agenOper10 { get; set; }
    public string bcoDepos10 { get; set; }
    public string agenDepos10 { get; set; }
    public string snumero10 { get; set; }
    public string dataReg10 { get; set; }
    public string especDocto10 { get; set; }
    public string descrEspec10 { get; set; }
    public string valorIof10 { get; set; }
    public string dataEmis10 { get; set; }
    public string especMoeda10 { get; set; }
    public string qtdeMoeda10 { get; set; }
    public string qtdeCas10 { get; set; }
    public string dataVencto10 { get; set; }
    public string descrMoeda10 { get; set; }
    public string valMoeda10 { get; set; }
    public string valAbat10 { get; set; }
    public string dataInstr10 { get; set; }
    public string diasProt10 { get; set; }
    public string dataCartor10 { get; set; }
    public string numCartor10 { get; set; }
    public string numProtoc10 { get; set; }
    public string dataPedSus10 { get; set; }
    public string dataSust10 { get; set; }
    public string dataMulta10 { get; set; }
    public string valMulta10 { get; set; }
    public string qtdeCasMul10 { get; set; }
    public string codValMul10 { get; set; }
    public string descrMulta10 { get; set; }
    public string dataPerm10 { get; set; }
    public string valPerm10 { get; set; }
    public string qtdeCasDe110 { get; set; }
    public string descrDesc110 { get; set; }
    public string qtdeCasDe210 { get; set; }
    public string descrDesc210 { get; set; }
    public string qtdeCasDe310 { get; set; }
    public string descrDesc310 { get; set; }
    public string diasMulta10 { get; set; }
    public string diasJuros10 { get; set; }
    public string codBarras10 { get; set; }
    public string linhaDig10 { get; set; }
    public string despCart10 { get; set; }
    public string bcoCentr10 { get; set; }
    public string ageCentr10 { get; set; }
    public string acessEsc10 { get; set; }
    public string tipEndo10 { get; set; }
    public string oriProt10 { get; set; }
    public string corige3510 { get; set; }
    public string ctpoVencto10 { get; set; }
    public string codInscrProt10 { get; set; }
    public string codDecurPrz10 { get; set; }
    public string qtdDDecurPrz10 { get; set; }
    public string ctpoAbat10 { get; set; }
    public string codComisPerm10 { get; set; }
    public string ctpoDesc110 { get; set; }
    public string ctpoDesc210 { get; set; }
    public string ctpoDesc310 { get; set; }
    public string ctrlPartic10 { get; set; }
    public string diasComisPerm10 { get; set; }
    public string codComisPerm101 { get; set; }
    /// <summary>
    /// qmoedaComisPerm is the one non-string member here, a decimal, so a non-numeric value fails
    /// conversion while every other field takes any text; the query class types the same name as
    /// int.
    /// </summary>
    public decimal qmoedaComisPerm { get; set; }
    public string cnpjCpfCedente10 { get; set; }
    public string valorMoedaBol10 { get; set; }
    public string dataVenctoBol10 { get; set; }
    public string indTitParceld10 { get; set; }
    public string indParcelaPrin10 { get; set; }
    public string indBoletoDda10 { get; set; }
    public string dataLimitePgt10 { get; set; }
    public string dataImpressao10 { get; set; }
    public string horaImpressao10 { get; set; }
    public string identTitDda10 { get; set; }
    public string exibeLinDig10 { get; set; }
    public string permPgtoParcial { get; set; }
    public string qtdePgtoParcial { get; set; }
    public string filler5 { get; set; }
    public string cindcdCobrMisto { get; set; }
    public string ialiasAdsaoCta { get; set; }
    public string iconcPgtoSpi { get; set; }
    public string caliasAdsaoCta { get; set; }
    public string ilinkGeracQrcd { get; set; }
    public string wqrcdPdraoMercd { get; set; }
    public string validadeAposVencimento { get; set; }
    public string qFiller6 { get; set; }
    public string sfiller6 { get; set; }
    public string sfase { get; set; }
    /// <summary>
    /// Content is the only capitalized member here; it is set only when the source supplies a key
    /// matching that name.
    /// </summary>
    public string Content { get; set; }

}
/// <summary>
/// Numeric typing converts on read: "0123" in agencCred becomes 123, so fixed-width display must
/// pad it again. A key absent from the body leaves 0, which cannot be told apart from a real zero.
/// </summary>
public class RetornoSucessoConsultaBradescoApiV41
{
    public int agencCred { get; set; }
    public int ctaCred { get; set; }
    public string digCred { get; set; }
    public int razCredt { get; set; }
    public int cip { get; set; }
    public int codStatus { get; set; }
    public string status { get; set; }
    /// <summary>
    /// long is needed where a value can exceed int's maximum of 2,147,483,647; a 14-digit number
    /// such as 99999999999999 fits only in long, and leading zeros are dropped here too.
    /// </summary>
    public long cnpjCpfCedente { get; set; }
    public string nomeCedente { get; set; }
    public string endCedente { get; set; }
    public string nroEndCed { get; set; }
    public string comEndCed { get; set; }
    public string baiCedente { get; set; }
    public int cepEndCed { get; set; }
    public int cepcCedente { get; set; }
    public string cidCedente { get; set; }
    public string ufCedente { get; set; }
    public string nomeSacado { get; set; }
    public long cnpjSacado { get; set; }
    public string endSacado { get; set; }
    public string baiSacado { get; set; }
    public int cepSacado { get; set; }
    /// <summary>
    /// cepcSacado is a string while cepcCedente and cepcSacador are int, so only this one keeps its
    /// text exactly, leading zeros included.
    /// </summary>
    public string cepcSacado { get; set; }
    public string cidSacado { get; set; }
    public string ufSacado { get; set; }
    public string enderecoEma { get; set; }
    public string cebp { get; set; }
    public string debitoAuto { get; set; }
    public string aceite { get; set; }
    public long cnpjSacador { get; set; }
    public string nomeSacador { get; set; }
    public string endSacador { get; set; }
    public int cepSacador { get; set; }
    public int cepcSacador { get; set; }
    public string cidSacador { get; set; }
    public string ufSacador { get; set; }
    public int cense { get; set; }
    public int agenOper { get; set; }
    public int bcoDepos { get; set; }
    public int agenDepos { get; set; }
    public string snumero { get; set; }
    public string especDocto { get; set; }
    public string descrEspec { get; set; }
    public string dataReg { get; set; }
    public string dataEmis { get; set; }
    public string dataVencto { get; set; }
    public string especMoeda { get; set; }
    public int qtdeMoeda { get; set; }
    public int qtdeCas { get; set; }
    public string descrMoeda { get; set; }
    /// <summary>
    /// valMoeda and the other decimal members keep base-10 values such as 10.10 exactly, unlike
    /// float or double.
    /// </summary>
    public decimal valMoeda { get; set; }
    public decimal valorIof { get; set; }
    public decimal valAbat { get; set; }
    public string dataMulta { get; set; }
    public int diasMulta { get; set; }
    public decimal valMulta { get; set; }
    public int qtdeCasMul { get; set; }
    public int codValMul { get; set; }
    public string descrMulta { get; set; }
    public string dataPerm { get; set; }
    public int diasJuros { get; set; }
    public decimal valPerm { get; set; }
    public int codComisPerm { get; set; }
    public string dataDesc1 { get; set; }
    public decimal ValDesc1 { get; set; }
    public int qtdeCasDe1 { get; set; }
    public int codValDe1 { get; set; }
    public string descrDesc1 { get; set; }
    public string dataDesc2 { get; set; }
    public decimal valDesc2 { get; set; }
    public int qtdeCasDe2 { get; set; }
    public int codValDe2 { get; set; }
    public string descrDesc2 { get; set; }
    public string dataDesc3 { get; set; }
    public decimal valDesc3 { get; set; }
    public int qtdeCasDe3 { get; set; }
    public int codValDe3 { get; set; }
    public string descrDesc3 { get; set; }
    public string dataInstr { get; set; }
    public int diasProt { get; set; }
    public string dataCartor { get; set; }
    public string numCartor { get; set; }
    public string numProtoc { get; set; }
    public string nataPedSus { get; set; }
    public string dataSust { get; set; }
    public decimal despCart { get; set; }
    public int bcoCentr { get; set; }
    public int ageCentr { get; set; }
    public int acessEsc { get; set; }
    public string tipEndo { get; set; }
    public int oriProt { get; set; }
    public string corige35 { get; set; }
    public int ctpoVencto { get; set; }
    public int codInscrProt { get; set; }
    public int qtdDiasDecurPrz { get; set; }
    public string ctrlPartic { get; set; }
    public int diasComisPerm { get; set; }
    /// <summary>
    /// Here qmoedaComisPerm is int, so a fractional value that the registration class would accept
    /// as decimal cannot be read into this one.
    /// </summary>
    public int qmoedaComisPerm { get; set; }
    public string indTitParceld { get; set; }
    public string indParcelaPrin { get; set; }
    public string indBoletoDda { get; set; }
    /// <summary>
    /// codBarras and linhaDig stay strings; a long holds at most 19 digits, so longer digit
    /// sequences could not be read as numbers, and shorter ones would lose leading zeros.
    /// </summary>
    public string codBarras { get; set; }
    public string linhaDig { get; set; }
    public decimal valorMoedaBol { get; set; }
    public string dataVenctoBol { get; set; }
    public string dataLimitePgt { get; set; }
    /// <summary>
    /// dataImpressao and horaImpressao are int, unlike dataReg and the other data-named members, so
    /// digits such as 0930 come back as 930.
    /// </summary>
    public int dataImpressao { get; set; }
    public int horaImpressao { get; set; }
    public long identTitDda { get; set; }
    public string exibeLinDig { get; set; }
    public string permitePgtoParcial { get; set; }
    public int qtdePgtoParcial { get; set; }
    /// <summary>
    /// dtPagto and dtBaixa are int, while dataLimitePgt and dataVenctoBol above are strings, so the
    /// two groups need different handling when compared or formatted.
    /// </summary>
    public int dtPagto { get; set; }
    public decimal vlrPagto { get; set; }
    public int qtdPagto { get; set; }
    public int dtBaixa { get; set; }
    public int bcoProc { get; set; }
    public int ageProc { get; set; }
    public int codBaixa { get; set; }
    public string descBaixa { get; set; }
    /// <summary>
    /// codMensagem and mensagem use the same names that ErroContentBradescoV41 prefers for its code
    /// and message, so a body with those keys fills both shapes alike.
    /// </summary>
    public string codMensagem { get; set; }
    public string mensagem { get; set; }
    /// <summary>
    /// base64 holds encoded text that Convert.FromBase64String turns back into bytes; it stays null
    /// when the key is absent.
    /// </summary>
    public string base64 { get; set; }
    public string schavePix { get; set; }
    public string semvQrcode { get; set; }
    public string sfiller { get; set; }
}
/// <summary>
/// status is an int, so it must arrive as a whole number, while codigo keeps whatever text is sent.
/// </summary>
public class RetornoSucessoCancelarOuAlterarBradescoApiV41
{
    public string codigo { get; set; }
    public int status { get; set; }
    public string transacao { get; set; }
    public string mensagem { get; set; }
}
