/*
 * Fills a charging document with instruction, e-mail and NFe data that depends on the contract's
 * bank and on the partner, and gathers the local companies and partners a batch of boletos needs.
 * Contract instructions are rendered once through the template. File-origin contracts keep them as
 * one text on the current account. Other contracts turn them into ordered boleto messages. The
 * shared EhRemessa flag decides whether symbols and accents are stripped. Partner data comes from
 * a test partner, the partner registry or the exit document, depending on the general
 * configuration.
 */
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {

        private void AtribuirIstrucaoParaBoleto(IContaCorrenteCobranca contaCorrente, ContratoBancario contrato, DocumentoCobranca documentoDeCobranca, bool ehImpressao, BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal)
        {
            // A contract without instructions leaves both the document and the current account
            // unchanged.
            if (string.IsNullOrEmpty(contrato.InstrucoesParaBoleto)) return;

            documentoDeCobranca.InstrucoesCaixa = ObterStringTemplateCampoContrato(contrato.InstrucoesParaBoleto, empresaLocal, boletoDeCobranca, ehImpressao);

            // File-origin contracts keep the whole rendered text as a single instruction and skip
            // the message split below.
            if (contrato.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemArquivo)
            {
                if (EhRemessa) // SE NÃO FOR REMESSA E FOR REGISTRO EM TEMPO REAL NA API NÃO DEVE REMOVER OS ACENTOS
                {
                    documentoDeCobranca.InstrucoesCaixa = documentoDeCobranca.InstrucoesCaixa.RemovaSimbolos().RemoverAcentos();
                }
                contaCorrente.InstrucaoDeBoleto = documentoDeCobranca.InstrucoesCaixa;
                return;
            }

            // Line breaks are dropped and <br> or <BR> become '#' separators. For example, "Pagar
            // ate\r\n<br>Nao receber" gives ["Pagar ate", "Nao receber"]. A trailing <br> still
            // yields an empty segment.
            var outrasInstrucoesDeCobranca = documentoDeCobranca.InstrucoesCaixa.Replace("\r\n", "").Replace("<br>", "#").Replace("<BR>", "#").Split('#');
            foreach (var internalMsg in outrasInstrucoesDeCobranca)
            {
                // Ordem continues after any messages already on the document: with 2 existing
                // messages, the first new one gets 3. GerarMensagem follows whether the bank
                // issues the boleto.
                var mensagemDeCobranca = new Mensagem
                {
                    Ordem = documentoDeCobranca.Mensagens.Count + 1,
                    Descricao = internalMsg.RemoverAcentos(),
                    TipoEnum = TipoMensagemEnum.Outras,
                    DestinoEnum = DestinoMensagenEnum.Boleto,
                    GerarMensagem = contrato.BancoEmiteBoleto
                };
                // Accents are always removed from the description; remittance also strips symbols.
                if (EhRemessa) mensagemDeCobranca.Descricao = mensagemDeCobranca.Descricao.RemovaSimbolos().RemoverAcentos();
                documentoDeCobranca.Mensagens.Add(mensagemDeCobranca);
            }
        }

        private void AtribuirDadosDoDocumentoParaOutrosCorrespondenteBradesco(ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
        {
            // The method returns early only when the bank is not Bradesco and the correspondent is
            // OutrosBancoCorrespondente237. Bradesco contracts always reach the NFe step.
            if (!_servicoDeContratoBancario.EhBradesco(contrato.BancoNumero) && contrato.BancoCorrespondenteEnum == CorrespondenteBancarioEnum.OutrosBancoCorrespondente237)
                return;

            PreencherDadosNfeSeNecessario(boletoDeCobranca, empresaLocal, documentoDeCobranca);
        }

        private void AtribuirDadosDoDocumentoParaOBancoFibra(IContaCorrenteCobranca contaCorrente, BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
        {
            if (!_servicoDeContratoBancario.EhBancoFibra(contaCorrente.Banco))
                return;

            PreencherDadosNfeSeNecessario(boletoDeCobranca, empresaLocal, documentoDeCobranca);
        }

        private void AtribuirDadosDoDocumentoParaOBancoSyverelCorrespondenteBradesco(IContaCorrenteCobranca contaCorrente, ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
        {
            if (!_servicoDeContratoBancario.EhBancoSyverelComoCorrespondenteBradesco(contaCorrente.Banco, contrato))
                return;

            PreencherDadosNfeSeNecessario(boletoDeCobranca, empresaLocal, documentoDeCobranca);
        }

        private void AtribuirEmailDoParceiroAoDocumento(DocumentoCobranca documentoDeCobranca, Parceiro parceiroCompleto)
        {
            // Both an e-mail and fiscal data are required; otherwise no EmailCliente is set.
            if (string.IsNullOrEmpty(parceiroCompleto.Email) || (parceiroCompleto.DadosFiscais == null)) return;

            EmailCliente emailCliente = new EmailCliente
            {
                Email = parceiroCompleto.Email,
                Nome = parceiroCompleto.RazaoSocial,
                TipoInscricao = string.IsNullOrEmpty(parceiroCompleto.DadosFiscais?.Cnpj) ? 1 : 2,
                Inscricao = string.IsNullOrEmpty(parceiroCompleto.DadosFiscais?.Cnpj) ? parceiroCompleto.DadosFiscais?.Cpf : parceiroCompleto.DadosFiscais?.Cnpj
            };
            documentoDeCobranca.EmailCliente = emailCliente;
        }

        /// <summary>
        /// Returns the given company first, followed by the companies loaded for the other distinct
        /// EmpresaId values found in the boletos.
        /// </summary>
        private List<EmpresaLocal> ObterListaDeEmpresasLocalDosBoletos(List<BoletoDeCobranca> boletosDeCobranca, EmpresaLocal empresaLocal)
        {
            List<int> empresasId;
            List<EmpresaLocal> empresasLocal = new List<EmpresaLocal>();

            if (empresaLocal != null)
            {
                empresasLocal.Add(empresaLocal);
                // Example: given company 1 and boletos of companies 1, 2, 2 and 3, the ids are [2,
                // 3], so the result is [1, 2, 3].
                empresasId = boletosDeCobranca.Where(b => b.EmpresaId != empresaLocal.Codigo).GroupBy(x => x.EmpresaId).Select(x => x.Key).ToList();
            }
            else
                empresasId = boletosDeCobranca.GroupBy(x => x.EmpresaId).Select(x => x.Key).ToList();

            // No lookup is made when every boleto belongs to the given company or the list is
            // empty.
            if (!empresasId.Any()) return empresasLocal;

            List<EmpresaLocal> empresasLocalAdicionais = _servicoDeEmpresaLocal.ObterPor(empresasId.ToList());
            empresasLocal.AddRange(empresasLocalAdicionais);

            return empresasLocal;
        }

        /// <summary>
        /// Builds a map from local company code to the partners of the boletos.
        /// </summary>
        private Dictionary<int, List<Parceiro>> ObterDadosDosParceirosDosBoletos(List<BoletoDeCobranca> boletosDeCobrancas, List<EmpresaLocal> empresasLocal, bool ehTeste, ContratoBancario contrato)
        {
            Dictionary<int, List<Parceiro>> parceirosPorEmpresaLocal = new Dictionary<int, List<Parceiro>>();

            if (ehTeste)
            {
                Parceiro parceiro = _todosOsParceiros.ObterParceiroParaTeste(TipoDeParceiro.Cliente);
                // The test partner takes the code of the first boleto, or null when there are no
                // boletos.
                parceiro.Codigo = boletosDeCobrancas.FirstOrDefault()?.ParceiroCodigo;

                EmpresaLocal empresaLocalParaTeste = empresasLocal?.FirstOrDefault();
                // With no company available, the test partner is filed under key 0.
                parceirosPorEmpresaLocal.Add(empresaLocalParaTeste?.Codigo ?? 0, new List<Parceiro>() { parceiro });

                return parceirosPorEmpresaLocal;
            }

            // Let A be UsarEnderecoEDadosFiscaisDoDocumento, B the consolidator flag and C
            // DefinirDadosPagadorDoBoletoNoEnderecoPn. With a configuration present, registry data
            // is used when A is false, or when A and B are true and C is false. All other cases,
            // including a null configuration, fall through to the exit document data.
            if (_configuracaoGeral != null && (!_configuracaoGeral.UsarEnderecoEDadosFiscaisDoDocumento || _configuracaoGeral.UsarConsolidadorDocumentoComoPagadorBoleto || _configuracaoGeral.DefinirDadosPagadorDoBoletoNoEnderecoPn)
                && (!_configuracaoGeral.UsarEnderecoEDadosFiscaisDoDocumento || !_configuracaoGeral.DefinirDadosPagadorDoBoletoNoEnderecoPn))
            {
                ObterDadosFiscaisEEnderecoDoParceiro(boletosDeCobrancas, empresasLocal, parceirosPorEmpresaLocal, contrato);
                return parceirosPorEmpresaLocal;
            }

            ObterDadosFiscaisEEnderecoDoDocumentoDeSaida(boletosDeCobrancas, empresasLocal, parceirosPorEmpresaLocal, contrato);
            return parceirosPorEmpresaLocal;
        }
    }
}
