using System.Runtime.InteropServices;
using MeldeVel.Dominio.AdministracoesDeCredito;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Tipos.Extensoes;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito;

/// <summary>
/// Marks in SAP (the partner's user field U_DadosCadastraisEnviados, through the DI API) whether
/// the partner's registration data went to the credit bureau.
/// </summary>
public class TodosOsParceiroAtualizarDados : ITodosOsParceiroAtualizarDados
{
    private const string CampoUsuarioParaDadosCadastraisEnviados = "U_DadosCadastraisEnviados";

    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;

    public TodosOsParceiroAtualizarDados(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada, IUsuarioConectado usuarioConectado)
    {
        _controleDeTransacao = controleDeTransacao;
        _empresaDoSapConectada = empresaDoSapConectada;
        _usuarioConectado = usuarioConectado;
    }

    /// <summary>
    /// The only partner data carried is the registration-data flag, so this writes it.
    /// </summary>
    public void AtualizarParceiro(List<AtualizarDadosParceiroAdminCredito> parceirosAtualizacao) =>
        AtualizarStatusDadosCadastrais(parceirosAtualizacao);

    /// <summary>
    /// All partners in one transaction: a partner SAP cannot find or update throws, and none is
    /// kept.
    /// </summary>
    public void AtualizarStatusDadosCadastrais(List<AtualizarDadosParceiroAdminCredito> parceirosAtualizacao)
    {
        using (var controleDeTransacao = _controleDeTransacao.Crie())
        {
            var sapSboCompany = controleDeTransacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);

            foreach (var atualizacao in parceirosAtualizacao)
            {
                BusinessPartners parceiro = null;

                try
                {
                    parceiro = (BusinessPartners)sapSboCompany.GetBusinessObject(BoObjectTypes.oBusinessPartners);

                    if (parceiro.GetByKey(atualizacao.ParceiroCodigo) == false)
                        throw new Exception($"Parceiro não foi encontrado com o código [{atualizacao.ParceiroCodigo}]");

                    // Stored as the text of the flag's integer, the form the partner's reader converts.
                    parceiro.UserFields.Fields.Item(CampoUsuarioParaDadosCadastraisEnviados).Value = atualizacao.DadosCadastraisEnviados.To<int>().ToString();

                    if (parceiro.Update() != 0)
                        throw new Exception($"{sapSboCompany.GetLastErrorCode()} - {sapSboCompany.GetLastErrorDescription()}");
                }
                finally
                {
                    if (parceiro != null) Marshal.ReleaseComObject(parceiro);
                }
            }

            controleDeTransacao.Complete();
        }
    }
}
