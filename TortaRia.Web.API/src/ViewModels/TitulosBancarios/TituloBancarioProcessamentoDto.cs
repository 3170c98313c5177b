/*
 * Carries boletos to process with a reason, an optional email template and optional changes. Each
 * change pairs an Alterar flag with a nullable value. The online collection change type is stored
 * once as an int and exposed through two properties.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Enums;

namespace TortaRia.Web.API.ViewModels.TitulosBancarios;

public class TituloBancarioProcessamentoDto
{
    public TituloBancarioProcessamentoDto()
    {
        BoletosDeCobranca = new List<BoletoDeCobranca>();
    }
    
    public List<BoletoDeCobranca> BoletosDeCobranca { get; set; }
    public string MotivoProcessamento { get; set; }
    public int? TemplateEmailId { get; set; }
    
    public bool AlterarModalidade { get; set; }
    public int? Modalidade { get; set; }
    
    public bool AlterarStatus { get; set; }
    public int? Status { get; set; }
    
    public bool AlterarSituacao { get; set; }
    public int? Situacao { get; set; }
    
    public bool AlterarContrato { get; set; }
    public int? Contrato { get; set; }
    
    public bool Recalcular { get; set; }
    
    public bool AlterarVencimento { get; set; }
    public DateTime? DataVencimento { get; set; }
    
    /// <summary>
    /// Shared by both properties below. Writing either one changes what the other reads.
    /// </summary>
    private int _tipoAlteracaoCobrancaOnline;
    public EnumTipoAlteracaoCobrancaOnline TipoAlteracaoCobrancaOnlineEnum
    {
        // The cast does not check defined values. For example, after TipoAlteracaoCobrancaOnline =
        // 7 this returns (EnumTipoAlteracaoCobrancaOnline)7 even if no member has that value.
        get => (EnumTipoAlteracaoCobrancaOnline)_tipoAlteracaoCobrancaOnline;
        set => _tipoAlteracaoCobrancaOnline = (int)value;
    }

    /// <summary>
    /// A null value resets it to 0, the same value it holds before any set.
    /// </summary>
    public int? TipoAlteracaoCobrancaOnline
    {
        // Never returns null, because the field is a plain int that is wrapped on read.
        get => _tipoAlteracaoCobrancaOnline;
        set => _tipoAlteracaoCobrancaOnline = value.GetValueOrDefault();
    }
}
