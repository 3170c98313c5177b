/*
 * Builds the helper data that the payment administration screens need: the default bank contract
 * plus the shared typeable line and barcode for a set of instalments, form item options,
 * beneficiary contacts and the instalment search filter. The barcode endpoint reads the payment
 * parameters once and passes them to ObterContratoPadrao. The contract is chosen from the
 * instalment's branch, the request branch, the user's initial branches or the holding default, and
 * may then be overridden by project. Services are resolved from _service on each call, so every
 * helper reads current data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Tipos.Extensoes;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.Models;
using TortaRia.Web.API.ViewModels;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Pagamentos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Infra.BancoDeDados.Linq2Db;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.Dynamic;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes {
    public partial class AdministracaoPagamentoController : AppController {

        /// <summary>
        /// Any exception raised inside the try block, including one from the permission check, is
        /// answered with 409 Conflict carrying only the exception message.
        /// </summary>
        [Route("obterAuxPagamentoCodigoDeBarras")]
        [HttpPost]
        public IActionResult ObterDadosAuxiliaresPagamentoCodigoDeBarras([FromBody] AdministracaoPagamentoMeioPagamentoDto meioPagamentoDto) {
            try {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddBarra, TipoDePermissaoEnum.SomenteLeitura);

                var bancos = _service.GetRequiredService<ITodosOsBancos>();
                var parametros = _service.GetRequiredService<ITodosOsParametros>();
                Parametro parametro = parametros.Obter();
                var contratoPadrao = ObterContratoPadrao(meioPagamentoDto, parametro);
                // Grouping by LinhaDigitavel counts distinct lines. Three instalments sharing one
                // line give one group, so that line is returned. Two different lines give two
                // groups and an empty string. If all lines are empty, there is still one group,
                // but the non-empty search finds nothing and the result is null.
                var qtdeParcelas = meioPagamentoDto.Parcelas.GroupBy(c => c.LinhaDigitavel)?.Count();
                var temSoUmaParcela = qtdeParcelas == 1M;
                var linhaDif = temSoUmaParcela ? meioPagamentoDto.Parcelas?.FirstOrDefault(p => !String.IsNullOrEmpty(p.LinhaDigitavel))?.LinhaDigitavel : String.Empty;
                var qtdeCodigoBarras = meioPagamentoDto?.Parcelas?.GroupBy(c => c.CodigoDeBarras).Count();
                // The flag is reused for the barcode, so the typeable line and the barcode are
                // judged separately and one can be filled while the other is empty.
                temSoUmaParcela = qtdeCodigoBarras == 1M;
                var codigoDeBarras = temSoUmaParcela ? meioPagamentoDto.Parcelas?.FirstOrDefault(p => !String.IsNullOrEmpty(p.CodigoDeBarras))?.CodigoDeBarras : String.Empty;
                // When no contract is found, the contract code falls back to 0 and the description
                // to an empty string.
                return Ok(new {
                    contrato = contratoPadrao?.Codigo ?? 0,
                    descricaoDoContrato = contratoPadrao != null ? $"{contratoPadrao.Codigo} - {contratoPadrao.DescricaoComContaEBanco}" : String.Empty,
                    linhaDigitavel = linhaDif,
                    codigoDeBarras,
                });
            }
            catch (Exception ex) {
                return Conflict(new { mensagem = ex.Message });
            }
        }
       
        /// <summary>
        /// With no parameters, or with DefinirItemDeFormulario off, returns an empty list and a
        /// default of 0 so the caller can skip the selector.
        /// </summary>
        private List<SboItensDeFormulario> ObterItensDeFormulario(Parametro parametro, List<Parcela> parcelas, ContratoBancarioDePagamento contratoBancarioDePagamento, out Int32 itemFomularioPadrao) {
            
            if ((parametro == null) || (!parametro.DefinirItemDeFormulario)) {
                itemFomularioPadrao = 0;
                return new List<SboItensDeFormulario>();
            }

            var todosOsSboItensDeFormulario = _service.GetRequiredService<ITodosOsSboItensDeFormulario>();
            var itensDeFormulario = todosOsSboItensDeFormulario.ObterTodos();           
            // A "Não Informado" option with code 0 is placed first, so a default of 0 selects it.
            itensDeFormulario.Insert(0, new SboItensDeFormulario {
                Codigo = 0,
                Descricao = "Não Informado"
            });

            // The first instalment with a positive item wins, then the contract's default. For
            // example, items 0 and 5 give 5. All zeros with a contract default of 3 give 3.
            // Otherwise the result is 0.
            Int32 itemFormulario = parcelas.FirstOrDefault(x=> x.ItemDeFormulario > 0)?.ItemDeFormulario ?? 0;

            if (itemFormulario > 0)
                itemFomularioPadrao = itemFormulario;
            else if (contratoBancarioDePagamento?.ItemDeFormularioPadrao > 0M)
                itemFomularioPadrao = contratoBancarioDePagamento.ItemDeFormularioPadrao;
            else
                itemFomularioPadrao = 0;

            return itensDeFormulario;
        }
        /// <summary>
        /// Starts from the contacts of the first instalment's supplier, with an empty code when
        /// there is none. If a third-party beneficiary is matched, the default code becomes that
        /// contact and the list is rebuilt from that instalment's supplier, discarding the second
        /// lookup's default.
        /// </summary>
        private List<ParceiroContato> ObterBeneficiarioPagamento(List<Parcela> parcelas, Parametro parametro, out Int32 codigoPadraoBeneficiario) {
            String codigoFornecedor =  parcelas?.FirstOrDefault()?.CodigoFornecedor;
            codigoFornecedor = codigoFornecedor ?? "";

            var beneficiarios = ObterContatosDoPrimeiroParceiro(codigoFornecedor, out codigoPadraoBeneficiario);

            var parcelaComNomeBeneficiario = ObterBeneficiarioNotaSeNecessario(parcelas, parametro, out Int32 codigoPadrao);

            if(parcelaComNomeBeneficiario != null) {
                codigoPadraoBeneficiario = codigoPadrao;
                beneficiarios = ObterContatosDoPrimeiroParceiro(parcelaComNomeBeneficiario.CodigoFornecedor, out _);
            }
            
            return beneficiarios;
        }
        /// <summary>
        /// Returns the instalment whose beneficiary name matches a contact, with that contact's
        /// code, or null and 0 when the parameter is off or nothing matches.
        /// </summary>
        private Parcela ObterBeneficiarioNotaSeNecessario(List<Parcela> parcelas, Parametro parametro, out Int32 codigoPadrao) {
            
            if ((parametro == null) || (!parametro.PermitirInformarPagamentoTerceiroDocumento)) {
                codigoPadrao = 0;
                return null;
            }

            var daos = _service.GetRequiredService<ITodosOsParceiroContato>();
            // Distinct positive beneficiary codes. For example, beneficiaries 0, 12, 12 and 15
            // give [12, 15].
            List<Int32> codigosDeParceiros = parcelas.Where(x => x.BeneficiarioDePagamento > 0M)
                .GroupBy(b => b.BeneficiarioDePagamento).Select(s => s.Key).ToList();

            var contatosDeParceiros = daos.ObterPor(codigosDeParceiros);

            if (contatosDeParceiros.Any() == false) {
                codigoPadrao = 0;
                return null;
            }

            // Only the first instalment with a beneficiary is compared. Its name is matched
            // exactly against NomeDoContato, with a null name treated as empty.
            var parcelaComBeneficiario = parcelas.FirstOrDefault(x => x.BeneficiarioDePagamento > 0M);

            if (parcelaComBeneficiario != null) {
                var contatoEncontrato = contatosDeParceiros.FirstOrDefault(p => p.NomeDoContato == (parcelaComBeneficiario.NomeBeneficiarioDePagamento ?? ""));
                if (contatoEncontrato != null) {
                    codigoPadrao = contatoEncontrato.Codigo;
                    return parcelaComBeneficiario;
                }
            }

            codigoPadrao = 0;
            return null;
        }
        private List<ParceiroContato> ObterContatosDoPrimeiroParceiro(String cardCode, out Int32 codigoDoPadrao) {

            // The "Padrão" placeholder with code 0 always comes first, so a default of 0 selects
            // it when no partner contact matches.
            var contatos = new List<ParceiroContato> {
                new ParceiroContato {
                    Codigo = 0,
                    PrimeiroNome = "Padrão"
                }
            };
            codigoDoPadrao = 0;

            var codigoParceiro = cardCode;
            // Without a partner code, only the placeholder is returned.
            if (String.IsNullOrEmpty(codigoParceiro))
                return contatos;

            // A missing partner is replaced by an empty Parceiro so the comparison below still
            // runs.
            var parceiro = _service.GetRequiredService<ITodosOsParceiros>()
                .ObterPor(codigoParceiro) ?? new Parceiro();

            var contatosParceiro = _service
                .GetRequiredService<ITodosOsParceiroContato>()
                .ObterTodosPor(
                new List<String> {
                codigoParceiro
                });

            contatos.AddRange(contatosParceiro);
            // The default contact is the partner contact whose Nome equals the partner's
            // CntctPrsn; otherwise it is 0.
            codigoDoPadrao = contatosParceiro.FirstOrDefault(x => x.Nome == parceiro.CntctPrsn)?.Codigo ?? 0;

            return contatos;
        }
        /// <summary>
        /// Order of precedence: the instalment branch's default contract (individual forecasts
        /// only), then the request branch, then the user's initial branches or the holding default,
        /// and finally a project override. The chosen contract is then reloaded with its layout.
        /// </summary>
        private ContratoBancarioDePagamento ObterContratoPadrao(AdministracaoPagamentoMeioPagamentoDto meioPagamentoDto, Parametro parametro) {
            
            var filiaisIniciaisDoUsuario = ObterFilialUsuario();

            var todosOsContratosBancarios = _service.GetRequiredService<IServicoDoContrato>();
            ContratoBancarioDePagamento contratoPadraoDaPrevisao = null;
            var codigoDaFilialParcela = 0;
            List<ContratoBancarioDePagamento> todosOsContratos;

            if (meioPagamentoDto.EhPrevioesEmLote == false) {
                
                var parcela = meioPagamentoDto.Parcelas;
                codigoDaFilialParcela = (parcela.FirstOrDefault()?.CodigoDaFilial ?? 0);
                var contratosDaFilialDaParcela = todosOsContratosBancarios.ObterPorFilial(codigoDaFilialParcela);

                if (contratosDaFilialDaParcela.Any()) {
                    // The descending sort comes before Where, and Where keeps that order. Among
                    // the branch-default contracts, the one with the highest ContratoPadrao value
                    // is taken first.
                    var contratosPorFilial = contratosDaFilialDaParcela.OrderByDescending(x => x.ContratoPadrao)
                        .Where(x => x.ContratoPadraoDaFilial);

                    contratoPadraoDaPrevisao = contratosPorFilial.FirstOrDefault();
                }
                
            }

            codigoDaFilialParcela = (meioPagamentoDto.CodigoDaFilial ?? 0);
            todosOsContratos = todosOsContratosBancarios.ObterPorFilial(codigoDaFilialParcela);

            if ((codigoDaFilialParcela > 0) && (contratoPadraoDaPrevisao == null)) {
                //a) preciso tentar usar o contrato padrão para a filial e, caso o mesmo não exista, escolho o contrato padrão da empresa
                //selecionada no selecionador de empresa no Login

                var contratosPadraoDaFilial = todosOsContratos.Where(x => x.ContratoPadraoDaFilial).ToList();
                // If the branch has no branch default, the contract with the highest
                // ContratoPadrao in that branch is used.
                contratoPadraoDaPrevisao = contratosPadraoDaFilial.FirstOrDefault();

                if (contratoPadraoDaPrevisao == null) {
                    todosOsContratos = todosOsContratos.OrderByDescending(x => x.ContratoPadrao).ToList();
                    contratoPadraoDaPrevisao = todosOsContratos.FirstOrDefault();
                }
            } else if (contratoPadraoDaPrevisao == null) {

                //b) escolho o contrato padrão das filiais iniciais do usuário logado
                if (_exibirSomenteTituloFilialUsuario) {
                    // Contracts from all of the user's initial branches are pooled before the
                    // default is taken.
                    var todosOsContratos2 = todosOsContratosBancarios.ObterPor(new FiltroContratoDePagamento {
                        CodigosFilial = filiaisIniciaisDoUsuario.Select(x => x.Codigo).ToList()
                    });

                    todosOsContratos2 = todosOsContratos2.OrderByDescending(r => r.ContratoPadrao).ToList();
                    contratoPadraoDaPrevisao = todosOsContratos2.FirstOrDefault();

                } else {//c) escolho o contrato padrão da holding
                    contratoPadraoDaPrevisao = todosOsContratosBancarios.ObterPadrao(false);
                }
            }

            //d) Verifico se a opção do parametro 'FiltrarContratosPorProjetoProvisaoPagamento' esta habilitado e se sim faço a busca do 
            //contrato com base no projeto
            if (parametro?.FiltrarContratosPorProjetoProvisaoPagamento == true) {

                // With branch filtering on, the project comes from the first instalment that has
                // one, overwriting the request's project, even with a null.
                if(parametro.FiltrarContratoPorFilialNaGeracaoDaPrevisaoPagamento)
                    meioPagamentoDto.Projeto = meioPagamentoDto.Parcelas?.FirstOrDefault(p => !String.IsNullOrEmpty(p.Projeto))?.Projeto;

                // A project match replaces any earlier choice, but only among the request branch's
                // contracts. An empty project skips the search.
                var contratosComProjetoInformado = String.IsNullOrEmpty(meioPagamentoDto.Projeto) ? null : todosOsContratos?.FirstOrDefault(c => c.Projeto == meioPagamentoDto.Projeto);
                if (contratosComProjetoInformado != null) {
                    contratoPadraoDaPrevisao = contratosComProjetoInformado;
                }
            }

            if (contratoPadraoDaPrevisao != null) {
                // The reload by code, with layout, is what the caller receives, not the list
                // entry.
                contratoPadraoDaPrevisao = todosOsContratosBancarios.ObterPorCodigo(contratoPadraoDaPrevisao.Codigo, comLayout: true);
            }

            return contratoPadraoDaPrevisao;
        }

        /// <summary>
        /// Converts the screen filter DTO into the domain filter. The branch list starts as the DTO
        /// branch and may be cleared or widened below.
        /// </summary>
        private FiltroDaParcela ObterFiltroParcelaDe(AdministracaoPagamentoFiltroParcelaDto filtroDto) {           

            var filtro = new FiltroDaParcela {
                FormaDePagamento = filtroDto.formaDePagamento,
                NumerosDaNotaFiscal = filtroDto.numerosDaNotaFiscal.Select(n => n.To<Int32>()).ToList(),
                DataVencimentoInicio = filtroDto.dataVencimentoInicio,
                DataVencimentoTermino = filtroDto.dataVencimentoTermino,
                DataLancamentoInicio = filtroDto.dataLancamentoInicio,
                DataLancamentoTermino = filtroDto.dataLancamentoTermino,
                ParceiroCodigo = filtroDto.parceiroCodigo,
                CodigoGrupo = filtroDto.codigoGrupo,
                NumRefFornecedor = filtroDto.numRefFornecedor,
                PreencherCombo = true,
                CodigoDaFilial = new List<Int32> { filtroDto.codigoDaFilial }
            };

            // A document number filters only when positive. Zero means any document.
            if(filtroDto.numeroDoDocumento > 0M)
                filtro.NumeroDoDocumento = new List<Int32> { filtroDto.numeroDoDocumento };
            
            var serviceDeParametro = _service.GetRequiredService<IServicoDeParametro>();
            var parametro = serviceDeParametro.Obter();

            // With NaoListaDocumentoComBloqueioPagmento enabled, BloqueioDePagamento is set to
            // false on the filter.
            if (parametro?.NaoListaDocumentoComBloqueioPagmento == true) {
                filtro.BloqueioDePagamento = false;
            }

            var multiplasFiliais = _service.GetService<IDetalhesDaEmpresa>();
            var detalheDaEmpresa = multiplasFiliais?.Obter();
            // When company details exist and multiple branches are not enabled, the branch list is
            // emptied and returned at once.
            if (detalheDaEmpresa != null && !detalheDaEmpresa?.MultiplasFiliaisAtivada == true) {
                filtro.CodigoDaFilial = new List<int>();
                return filtro;
            }

            // A non-zero DTO branch is kept. Branch 0 is widened to every initial branch of the
            // logged-in user.
            if (filtro.CodigoDaFilial.FirstOrDefault()!= 0) return filtro;

            var filiaisUsuario = ObterFilialUsuario();
            filtro.CodigoDaFilial = filiaisUsuario.Select(f => f.Codigo).ToList();

            return filtro;
        }
               

        [Route("obterDadosAuxiliares")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliares() {
            // The helper data is wrapped under "dados", and any failure becomes a 409 Conflict
            // carrying the exception message.
            try {
                var auxiliares = ObterDadosAuxiliaresFiltro();
                return Ok(new { dados = auxiliares });
            }
            catch (Exception ex) {
                return Conflict(new { mensagem = ex.Message });
            }
        }
    }
}
