/*
 * Builds the option lists for a collection-contract screen's combo boxes, and finds the local
 * company for the logged-in database. Both are private helpers of the controller. Each helper
 * resolves its services from the shared _service provider on every call instead of keeping them in
 * fields. The first turns enumerations, van API records and form items into code/description pairs
 * and packs them into one ContratoBancarioFiltroDto. The second narrows the logged database's
 * companies to one, optionally by branch.
 */
using TortaRia.InjecaoDependencia;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.ContratosCobranca;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using InventApp.Client;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.ContratosCobranca
{
    public partial class ContratoCobrancaController : AppController
    {
        /// <summary>
        /// Builds every lookup list in one pass and returns them together, so a caller gets all
        /// combos from one call; nothing is written or changed.
        /// </summary>
        ContratoBancarioFiltroDto ObterDadosAuxiliaresContrato()
        {
            // GetService returns null when a service is not registered, unlike the
            // GetRequiredService calls used in ObterEmpresaLocalSelecionada.
            var enumeradores = _service.GetService<ITodosOsEnumeradores>();
            var formularios = _service.GetService<ITodosOsSboItensDeFormulario>();

            var vanOnlineApiService = _service.GetService<IServicoVanOnlineApi>();

            // Every enumeration below follows the same pattern: ObterTodos yields entries whose ID
            // is converted to int and then to text, so a member with numeric value 2 becomes
            // Codigo "2", with its Description as the visible text.
            var tiposChavesPixEnumerados = enumeradores.ObterTodos<TipoChavePixEnum>();
            var chavesPix = tiposChavesPixEnumerados
                .Select(x => new DadosParaCombo() { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            var boletoIdentificadoPorPorEnumerados = enumeradores.ObterTodos<BoletoIdentificadoPorEnum>();
            var boletoIdentificadoPor = boletoIdentificadoPorPorEnumerados
                .Select(x => new DadosParaCombo() { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            var codigosDeBaixaNoRetornoEnumerados = enumeradores.ObterTodos<CodigoDeBaixaNoRetornoEnum>();
            var codigoDeBaixaERetorno = codigosDeBaixaNoRetornoEnumerados
                .Select(x => new DadosParaCombo() { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            var tipoProtestoNegativacaoEnumerados = enumeradores.ObterTodos<TipoProtestoNegativacaoEnum>();
            var tipoProtestoNegativacao = tipoProtestoNegativacaoEnumerados
                .Select(x => new DadosParaCombo() { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            var origemNrDocumentoEnumerados = enumeradores.ObterTodos<OrigemNrDocumentoEnum>();
            var origemNrDocumento = origemNrDocumentoEnumerados
                .Select(x => new DadosParaCombo() { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            var modalidadeDeDescontoEnumerados = enumeradores.ObterTodos<ModalidadeDeDescontoEnum>();
            var modalidadeDesconto = modalidadeDeDescontoEnumerados
                .Select(x => new DadosParaCombo() { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            var origemDeJurosEMultasEnumerados = enumeradores.ObterTodos<OrigemDeJurosEMultasEnum>();
            var origemDeJurosEMultas = origemDeJurosEMultasEnumerados
                .Select(x => new DadosParaCombo() { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            var origemDeVencimentoDoBoletoEnumerados = enumeradores.ObterTodos<OrigemDeVencimentoDoBoletoEnum>();
            var modoOrigemVencimento = origemDeVencimentoDoBoletoEnumerados
                .Select(x => new DadosParaCombo() { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            var tipoDeDescontoAvancadoEnumerados = enumeradores.ObterTodos<TipoDeDescontoAvancadoEnum>();
            var descontoAvancado = tipoDeDescontoAvancadoEnumerados
                .Select(x => new DadosParaCombo() { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            var comportamentoDaParcelaFechadaEnumerados = enumeradores.ObterTodos<ComportamentoDaParcelaFechadaEnum>();
            var ComportamentoDaParcelaFechada = comportamentoDaParcelaFechadaEnumerados
                .Select(x => new DadosParaCombo() { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            var configuracaoDeTelefoneNoParceiroEnumerados = enumeradores.ObterTodos<ConfiguracaoDeTelefoneNoParceiroEnum>();
            var configTelefoneNoParceiro = configuracaoDeTelefoneNoParceiroEnumerados
                .Select(x => new DadosParaCombo() { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            // Van entries take their own Id and DescricaoApi as code and text, since they come
            // from the van service rather than from an enumeration.
            var vans = vanOnlineApiService.ObterTodas();
            var vanOnlineApi = vans.Select(x => new DadosParaCombo() { Codigo = x.Id.ToString(), Descricao = x.DescricaoApi }).ToList();
            // The placeholder is inserted at index 0 after mapping, so it always heads the list,
            // with code "0" for no van chosen; with no vans registered the list holds only this
            // entry.
            vanOnlineApi.Insert(0, new DadosParaCombo() { Codigo = "0", Descricao = "Não informado" });

            var TipoDataBaixaRetorno = enumeradores.ObterTodos<TipoDataBaixaRetornoEnum>();
            var TipoDataBaixaRetornoEnumerados = TipoDataBaixaRetorno.Select(x => new DadosParaCombo() { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            // Form items keep their own Codigo as text, and unlike the van list no placeholder
            // entry is added.
            var itensDeFormulario = formularios.ObterTodos();
            var itensDeFormularioEnumerados = itensDeFormulario.Select(x => new DadosParaCombo() { Codigo = x.Codigo.ToString(), Descricao = x.Descricao }).ToList();

            // Each list is built on its own from its source, so the order of these blocks does not
            // change any list's content.
            var tipoIdentificadorDebitoEnumerados = enumeradores.ObterTodos<TipoIdentificadorDebitoEnum>();
            var tipoIdentificadorDebitoEnumerado = tipoIdentificadorDebitoEnumerados
                .Select(x => new DadosParaCombo() { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            // DescontoAvancado1, 2 and 3 all receive the same list instance, so a change made to
            // one of them through the DTO shows up in the other two.
            var contratoBancarioFiltroDto = new ContratoBancarioFiltroDto()
            {
                TipoChavePix = chavesPix,
                BoletoIdentificadoPor = boletoIdentificadoPor,
                CodigoDeBaixaERetorno = codigoDeBaixaERetorno,
                TipoProtestoNegativacao = tipoProtestoNegativacao,
                OrigemNrDocumento = origemNrDocumento,
                ModalidadeDesconto = modalidadeDesconto,
                OrigemDeJurosEMultas = origemDeJurosEMultas,
                ModoOrigemVencimento = modoOrigemVencimento,
                DescontoAvancado1 = descontoAvancado,
                DescontoAvancado2 = descontoAvancado,
                DescontoAvancado3 = descontoAvancado,
                ComportamentoDaParcelaFechada = ComportamentoDaParcelaFechada,
                ConfigTelefoneNoParceiro = configTelefoneNoParceiro,
                VanApiCodigo = vanOnlineApi,
                TipoDataBaixaRetorno = TipoDataBaixaRetornoEnumerados,
                ItemDeFormulario = itensDeFormularioEnumerados,
                TipoIdentificadorDebito = tipoIdentificadorDebitoEnumerado
            };

            return contratoBancarioFiltroDto;
        }

        /// <summary>
        /// Obter a empresa local do banco de dados logado, filtrando pela filial quando informada.
        /// </summary>
        /// <param name="filial">Código da filial; zero para a primeira empresa do banco de dados</param>
        /// <returns>Empresa local selecionada</returns>
        MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal ObterEmpresaLocalSelecionada(int filial = 0)
        {
            // GetRequiredService throws InvalidOperationException when the service is not
            // registered, so a missing registration fails here at the start.
            var empresaLocalLogada = _service.GetRequiredService<IEmpresaLocalLogada>();
            var servicoDeEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();

            // Companies are fetched for the database of the logged company, and the filter below
            // checks BancoDeDados again on each item.
            var empresasLocal = servicoDeEmpresaLocal.ObterPor(empresaLocalLogada.BancoDeDados);
            // Only a positive filial narrows by CodigoDaFilial; zero or any negative number takes
            // the first company of the database. For filial 3 the first company with
            // CodigoDaFilial 3 is returned, and if none has it the result is null rather than the
            // first company.
            EmpresaLocal empresaSelecionada = filial > 0 ? empresasLocal.FirstOrDefault(e => e.BancoDeDados == empresaLocalLogada.BancoDeDados && e.CodigoDaFilial == filial)
                : empresasLocal.FirstOrDefault(e => e.BancoDeDados == empresaLocalLogada.BancoDeDados);
            // FirstOrDefault yields null when nothing matches, so callers get null in that case
            // and must check it before use.
            return empresaSelecionada;
        }
    }
}
