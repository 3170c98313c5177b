/*
 * Declares the state behind the bank contract screen, whose controls `InitializeComponent` lays
 * out in the class's other part. That state is the contract being edited, the read-only services
 * and selection lists it draws on (accounts, projects, payment methods, companies, items, form
 * items, enumerators, layouts, VAN and web hook), and a few boolean flags. The fields marked
 * `readonly` can be set only here or in a constructor. The contract, the form wrapper, the bank
 * code and the flags can change during the screen's life.
 */
using DevExpress.Pdf;
using DevExpress.XtraEditors;
using FluentValidation.Results;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RegistrosOnline;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.Pagamentos;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.Itens;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Templates;
using MeldeVel.Dominio.WebHook;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using Newtonsoft.Json;
using SAPbobsCOM;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid;

namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios
{
    public partial class FormContratoBancario : Nampula.UI.Form
    {
        #region Campos

        /// <summary>
        /// Selection list of ledger accounts; `readonly`, so it is fixed once the form is
        /// constructed.
        /// </summary>
        private readonly ITodasListaDeSelecao<ContaContabilDoSap> _todasListaDeSelecaoSboContaContabil;
        /// <summary>
        /// The contract being edited; not `readonly`, so it can be replaced while the screen is
        /// open.
        /// </summary>
        private ContratoBancario _contratoBancario;

        #endregion

        #region "Propriedades de somente leitura"

        /// <summary>
        /// Expression-bodied getters: each read returns the same literal (20 or 60), and nothing
        /// can assign them.
        /// </summary>
        private int StringTamanho20 => 20;
        private int StringTamanho60 => 60;

        #endregion

        #region "Atributos"

        private string _numberBankCode;
        /// <summary>
        /// A `const`, so its text is built into every use in this class rather than stored per
        /// instance.
        /// </summary>
        private const string PrefixoLayoutDebito = "DEBITO";
        private bool _isBancoItau;
        private bool _restricaoDeContabilizacaoDoVendorAplicada;

        #endregion

        #region "Constante"

        /// <summary>
        /// Kept as a string, the same type as `_numberBankCode`, so any comparison between them is
        /// on exact characters.
        /// </summary>
        private const string CodigoBancoItau = "341";

        #endregion

        #region "Propriedades"

        /// <summary>
        /// Unlike the services below, this wrapper is not `readonly` and can be assigned after
        /// construction.
        /// </summary>
        private IFormulario<ContratoBancario> _formularioContratoBancario;
        private readonly ITodosOsEnumeradores _todosOsEnumeradores;
        private readonly List<BaseParaEnumerador<ModalidadeDeBoletoEnum>> _todasAsModalidadeDeBoleto;
        private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
        private readonly List<BaseParaEnumerador<StatusDeBoletoEnum>> _todosOsStatusDeBoleto;
        private readonly IServicoDeArquivoCobranca _servicoDeArquivoCobranca;
        private readonly IServicoDeSboCentroDeCusto _servicoDeSboCentroDeCusto;
        private readonly IServicoDeContratoBancario _servicoDeContratoBancario;
        private readonly IServicoDeContaCorrente _servicoDeContaCorrente;
        private readonly ITodosOsCorrespondenteBancario _todosOsCorrespondenteBancario;
        private readonly IServicoCustodiaCheque _servicoCustodiaCheque;

        /// <summary>
        /// Boolean flag, false until set.
        /// </summary>
        private bool _atualizandoLicenca;
        private readonly IServicoApiDeRegistroDeBoletoOnline _servicoApiDeRegistroDeBoletoOnline;
        private readonly ITodasListaDeSelecao<SboProjeto> _todasListaDeSelecaoSboProjeto;
        private readonly ITodasListaDeSelecao<FormaDePagamento> _todasListaDeSelecaoFormaDePagamento;
        private readonly ITodasListaDeSelecao<EmpresaLocal> _todasListaDeSelecaoEmpresaLocal;
        private readonly ITodosOsSboItensDeFormulario _todosOsSboItensDeFormulario;
        private readonly IServicoVanOnlineApi _servicoVanOnlineApi;
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
        private readonly ITodasListaDeSelecao<SboItem> _todasListaDeSelecaoSboItem;
        private readonly IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
        private readonly IServicoDeRemessaDeCobranca _servicoDeRemessaDeCobranca;
        private readonly IServicoDeRetornoDeCobranca _servicoDeRetornoDeCobranca;
        private readonly IServicoWebHook _servicoWebHook;

        #endregion

        #region "Campos Privados"

        /// <summary>
        /// Both flags start false, as a `bool` field would by default; the explicit initialisers
        /// change nothing.
        /// </summary>
        private bool _excessaoLicencaDisparada = false;
        private bool _camposBloqueadosParaOutrosRecebiveis = false;

        #endregion
    }
}
