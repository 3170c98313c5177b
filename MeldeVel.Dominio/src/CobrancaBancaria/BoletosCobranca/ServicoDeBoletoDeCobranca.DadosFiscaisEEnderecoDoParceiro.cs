/*
 * Loads partner data for a batch of boletos and attaches fiscal data, a payment address with its
 * municipality and, for debit remittance layouts, bank accounts to each partner, grouped by the
 * boleto's EmpresaId. ObterDadosFiscaisEEnderecoDoParceiro fetches everything once for all partner
 * codes, then filters the results in memory per group. It can also merge in final-beneficiary
 * partners, and it hands each group to PreencherDadosFiscaisEEnderecoDosParceiros, which chooses
 * the fiscal record and payment address and validates them outside remittance and email flows. The
 * filled lists go into the caller's dictionary, keyed by EmpresaId. The last four methods are bank
 * checks that hand off to PreencherDadosNfeSeNecessario.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.Localizacoes;
using InventApp.Client;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        #region Methods

        /// <summary>
        /// dicParceiros must not already hold any EmpresaId from the boletos, because
        /// Dictionary.Add throws on a duplicate key. A group whose EmpresaId has no matching
        /// EmpresaLocal is skipped and gets no entry.
        /// </summary>
        private void ObterDadosFiscaisEEnderecoDoParceiro(List<BoletoDeCobranca> boletosDeCobrancas, List<EmpresaLocal> empresasLocal, Dictionary<int, List<Parceiro>> dicParceiros, ContratoBancario contrato)
        {
            var gruposDeBoletos = boletosDeCobrancas.GroupBy(g => g.EmpresaId).ToList();
            // Holds one code per boleto, so a partner with several boletos repeats here; the list
            // is passed on unchanged.
            var codigosParceiros = boletosDeCobrancas.Select(x => x.ParceiroCodigo).ToList();
            // Every repository call inside uses a null database argument, so the data is read once
            // for all groups rather than once per group.
            var (parceiros, enderecosDosParceiros, dadosFiscais, municipios, contasDosParceiros) = ObterDadosNecessariosDosParceiros(codigosParceiros);

            foreach (var boletosDaEmpresa in gruposDeBoletos)
            {
                var empresaLocal = empresasLocal.FirstOrDefault(e => e.Codigo == boletosDaEmpresa.Key);
                if (empresaLocal == null)
                    continue;
                // Distinct partner codes for this group; the lists below are narrowed to these
                // codes.
                var parceirosCodigos = boletosDaEmpresa.GroupBy(p => p.ParceiroCodigo).Select(x => x.Key).ToList();
                var parceirosDaEmpresa = parceiros.Where(x => parceirosCodigos.Contains(x.Codigo)).ToList();
                var contasDosParceirosDaEmpresa = contasDosParceiros.Where(x => parceirosCodigos.Contains(x.CodigoDoParceiro)).ToList();
                // The prefetched accounts are passed in, so the helper receives a non-null list
                // and does not query the repository again.
                PreencherContasBancariasDosParceirosSeNecessario(contrato, parceirosCodigos, empresaLocal, parceirosDaEmpresa, contasDosParceirosDaEmpresa);
                var dadosFiscaisDoParceiro = dadosFiscais.Where(x => parceirosCodigos.Contains(x.CodigoDoParceiro)).ToList();
                var enderecosPagamentosDosParceiros = enderecosDosParceiros.Where(x => parceirosCodigos.Contains(x.CodigoDoParceiro)).ToList();
                var municipiosDosEnderecoPagamentosDosParceiros = ObterMunicipiosDosEnderecoDeParceiro(enderecosPagamentosDosParceiros, municipios);
                // Sets Municipio on the prefetched address objects themselves. Addresses whose
                // code has no match keep their current Municipio.
                enderecosPagamentosDosParceiros.ForEach(e =>
                {
                    var municipio = municipiosDosEnderecoPagamentosDosParceiros.FirstOrDefault(x => x.Codigo == e.CodigoDoMunicipio);
                    if (municipio != null)
                        e.Municipio = municipio;
                });

                // Either setting makes the final beneficiaries act as partners too, so their
                // fiscal data and payer address can be resolved below.
                if (_configuracaoGeral.UsarConsolidadorDocumentoComoPagadorBoleto || _configuracaoGeral.DefinirDadosPagadorDoBoletoNoEnderecoPn)
                {
                    var codigosDosParceirosBeneficiarioFinal = boletosDaEmpresa.Where(x => !string.IsNullOrEmpty(x.BeneficiarioFinalCodigo)).GroupBy(p => p.BeneficiarioFinalCodigo).Select(x => x.Key).ToList();
                    // Beneficiaries are read from this company's database. Their DadosFiscais and
                    // EnderecoPadraoPagamento are appended to the shared lists so the fill step
                    // can find them by partner code.
                    var parceirosBeneficiariosFinalList = ObterParceirosBeneficiariosComEnderecoEDadosFiscais(codigosDosParceirosBeneficiarioFinal, empresaLocal);
                    parceirosDaEmpresa.AddRange(parceirosBeneficiariosFinalList);
                    parceirosBeneficiariosFinalList.ForEach(f =>
                    {
                        dadosFiscaisDoParceiro.Add(f.DadosFiscais);
                        enderecosPagamentosDosParceiros.Add(f.EnderecoPadraoPagamento);
                    });
                }

                PreencherDadosFiscaisEEnderecoDosParceiros(parceirosDaEmpresa, dadosFiscaisDoParceiro, enderecosPagamentosDosParceiros);
                dicParceiros.Add(boletosDaEmpresa.Key, parceirosDaEmpresa);
            }
        }
        /// <summary>
        /// Fiscal data is requested with the Entrega address type and addresses with Pagamento.
        /// Municipalities are loaded in full, not filtered by code, and
        /// ObterMunicipiosDosEnderecoDeParceiro narrows them later.
        /// </summary>
        private (List<Parceiro> parceiros, List<EnderecoDoParceiro> enderecos, List<DadosFiscaisDoParceiro> dadosFiscais, List<Municipio> municipios, List<ContaBancariaDoParceiro> contasBancarias) ObterDadosNecessariosDosParceiros(List<string> codigosParceiros)
        {
            var parceiros = _todosOsParceiros.ObterTodosPor(codigosParceiros, null);
            var enderecosPagamentosDosParceiros = _todosOsEnderecosDoParceiro.ObterTodosPor(codigosParceiros, TipoDeEnderecoEnum.Pagamento, (string)null);
            var dadosFiscaisDoParceiro = _todosOsDadosFiscaisDoParceiro.ObterTodosPor(codigosParceiros, TipoDeEnderecoEnum.Entrega, (string)null);
            var municipios = _todosOsMunicipios.ObterTodosPor((string)null);
            var contaBancariasDoParceiro = _todasAsContasBancariasDoParceiro.ObterPor(codigosParceiros, (string)null);
            return (parceiros, enderecosPagamentosDosParceiros, dadosFiscaisDoParceiro, municipios, contaBancariasDoParceiro);
        }

        /// <summary>
        /// Per-company variant that reads Pagamento addresses from the company's own database.
        /// </summary>
        private List<EnderecoDoParceiro> ObterEnderecosDosParceiros(List<string> parceirosCodigos, EmpresaLocal empresaLocal)
        {
            var enderecoDoParceiro = _todosOsEnderecosDoParceiro.ObterTodosPor(parceirosCodigos, TipoDeEnderecoEnum.Pagamento, empresaLocal.BancoDeDados);
            return enderecoDoParceiro;
        }

        /// <summary>
        /// Per-company variant that reads Entrega-type fiscal data from the company's own database.
        /// </summary>
        private List<DadosFiscaisDoParceiro> ObterDadosFiscaisDoParceiros(List<string> parceirosCodigos, EmpresaLocal empresaLocal)
        {
            var dadosFiscaisDoParceiro = _todosOsDadosFiscaisDoParceiro.ObterTodosPor(parceirosCodigos, TipoDeEnderecoEnum.Entrega, empresaLocal.BancoDeDados);
            return dadosFiscaisDoParceiro;
        }

        /// <summary>
        /// Acts only when the upper-cased remittance layout contains SufixoLayoutDebito and the run
        /// is a remittance. Otherwise the partners' ContasBancarias are left untouched.
        /// </summary>
        private void PreencherContasBancariasDosParceirosSeNecessario(ContratoBancario contrato, List<string> parceirosCodigos, EmpresaLocal empresaLocal, List<Parceiro> parceiros, List<ContaBancariaDoParceiro> contasDosParceiros = null)
        {
            if (!contrato.LayoutDeRemessa.ToUpper().Contains(SufixoLayoutDebito) || !EhRemessa)
                return;
            if (contasDosParceiros == null)
                contasDosParceiros = _todasAsContasBancariasDoParceiro.ObterPor(parceirosCodigos, empresaLocal.BancoDeDados);
            // Each partner gets a new list of its own accounts, which is empty when none match.
            parceiros.ForEach(p => p.ContasBancarias = contasDosParceiros?.Where(x => x.CodigoDoParceiro == p.Codigo).ToList());
        }

        /// <summary>
        /// When enderecoPadraoComDadosFiscais is given and both related settings are on, it
        /// overrides the payer data taken from the partner's own addresses.
        /// </summary>
        private void PreencherDadosFiscaisEEnderecoDosParceiros(List<Parceiro> parceiros,
            List<DadosFiscaisDoParceiro> dadosFiscais,
            List<EnderecoDoParceiro> enderecosDosParceiros,
            EnderecoDoParceiro enderecoPadraoComDadosFiscais = null)
        {
            // A default ConfiguracaoGeral is created so the flag checks below never hit a null
            // reference.
            if (_configuracaoGeral == null)
                _configuracaoGeral = new ConfiguracaoGeral();

            parceiros?.ForEach(p =>
            {
                // Uses the first fiscal record for the partner. When there is none, a blank record
                // is used, which fails validation in flows that validate.
                var dadoFiscal = dadosFiscais?.FirstOrDefault(x => x.CodigoDoParceiro == p.Codigo);
                if (dadoFiscal == null)
                {
                    dadoFiscal = new DadosFiscaisDoParceiro();
                }
                // Prefers a payer address whose code equals the partner's default payment address
                // code. If none matches, it falls back to any payer address of that partner.
                var enderecoDePagamentoPagador = enderecosDosParceiros?.FirstOrDefault(x => x.PagadorBoleto && x.CodigoDoParceiro == p.Codigo && x.CodigoDoEndereco == p.CodigoDoEnderecoPadraoDePagamento) ?? enderecosDosParceiros?.FirstOrDefault(x => x.PagadorBoleto && x.CodigoDoParceiro == p.Codigo);


                if (_configuracaoGeral.DefinirDadosPagadorDoBoletoNoEnderecoPn && enderecoDePagamentoPagador != null)
                {
                    p.RazaoSocial = enderecoDePagamentoPagador.RazaoSocialPagadorBoleto;
                    p.CpfCnpj = enderecoDePagamentoPagador.CnpjCpfPagadorBoleto;
                    // The digit count decides the field: "123.456.789-09" strips to 11 digits and
                    // goes to Cpf, with Cnpj empty, while a 14-digit value goes to Cnpj. A null
                    // CnpjCpfPagadorBoleto yields a null Cnpj and an empty Cpf.
                    dadoFiscal.Cnpj = enderecoDePagamentoPagador.CnpjCpfPagadorBoleto?.RemovaSimbolos().Length != 11 ? enderecoDePagamentoPagador.CnpjCpfPagadorBoleto?.RemovaSimbolos() : string.Empty;
                    dadoFiscal.Cpf = enderecoDePagamentoPagador.CnpjCpfPagadorBoleto?.RemovaSimbolos().Length == 11 ? enderecoDePagamentoPagador.CnpjCpfPagadorBoleto?.RemovaSimbolos() : string.Empty;
                }

                // This block runs after the previous one, so the document address wins when both
                // apply.
                if (_configuracaoGeral.DefinirDadosPagadorDoBoletoNoEnderecoPn && _configuracaoGeral.UsarEnderecoEDadosFiscaisDoDocumento && enderecoPadraoComDadosFiscais != null)
                {
                    p.RazaoSocial = enderecoPadraoComDadosFiscais.RazaoSocialPagadorBoleto;
                    p.CpfCnpj = enderecoPadraoComDadosFiscais.CnpjCpfPagadorBoleto;
                    dadoFiscal.Cnpj = enderecoPadraoComDadosFiscais.CnpjCpfPagadorBoleto.RemovaSimbolos().Length != 11 ? enderecoPadraoComDadosFiscais.CnpjCpfPagadorBoleto.RemovaSimbolos() : string.Empty;
                    dadoFiscal.Cpf = enderecoPadraoComDadosFiscais.CnpjCpfPagadorBoleto.RemovaSimbolos().Length == 11 ? enderecoPadraoComDadosFiscais.CnpjCpfPagadorBoleto.RemovaSimbolos() : string.Empty;

                    // The document address also becomes the payment address chosen below.
                    enderecoDePagamentoPagador = enderecoPadraoComDadosFiscais;
                }

                // Validation is skipped during remittance and when the email service is the
                // caller, so a partner can leave with a blank fiscal record.
                if (!EhRemessa && !ChamadoPeloServicoDeEnvioDeEmail)
                    ValidarDadosFiscaisParceiro(dadoFiscal, p);
                p.DadosFiscais = dadoFiscal;

                // This reduces to one rule: when DefinirDadosPagadorDoBoletoNoEnderecoPn is off or
                // no payer address was found, use the address matching the partner's default
                // payment address code; otherwise use the payer address chosen above.
                var enderecoDePagamentoDoParceiro = (!_configuracaoGeral.DefinirDadosPagadorDoBoletoNoEnderecoPn &&
                         (!_configuracaoGeral.DefinirDadosPagadorDoBoletoNoEnderecoPn ||
                          !_configuracaoGeral.UsarEnderecoEDadosFiscaisDoDocumento)) ||
                        enderecoDePagamentoPagador == null ? enderecosDosParceiros?.FirstOrDefault(x => x.CodigoDoParceiro == p.Codigo && x.CodigoDoEndereco == p.CodigoDoEnderecoPadraoDePagamento) : enderecoDePagamentoPagador;

                if (!EhRemessa && !ChamadoPeloServicoDeEnvioDeEmail)
                    ValidarEnderecoDePagamentoDoParceiro(enderecoDePagamentoDoParceiro, p);
                p.EnderecoPadraoPagamento = enderecoDePagamentoDoParceiro;

            });
        }

        /// <summary>
        /// Throws when the partner has no payment address, so a missing address stops the whole
        /// batch.
        /// </summary>
        private void ValidarEnderecoDePagamentoDoParceiro(EnderecoDoParceiro enderecoDePagamento, Parceiro parceiro)
        {
            if (enderecoDePagamento != null)
                return;
            throw new Exception($"Erro: O Parceiro de Negócio [{parceiro.Codigo} - {parceiro.RazaoSocial}] está sem endereço de cobrança!");
        }

        /// <summary>
        /// Passes when the record has a non-blank CPF or CNPJ or is marked foreign. In a service
        /// run without geraExcessao, the error is only logged through LogDeErroServico, if one is
        /// set, and processing continues.
        /// </summary>
        private void ValidarDadosFiscaisParceiro(DadosFiscaisDoParceiro dadoFiscal, Parceiro parceiro, bool geraExcessao = false)
        {
            if ((dadoFiscal != null && (!string.IsNullOrEmpty(dadoFiscal.Cpf?.Trim()) || !string.IsNullOrEmpty(dadoFiscal.Cnpj?.Trim()))) || (dadoFiscal != null && dadoFiscal.EhEstrangeiro))
                return;
            var msgErro = $"Erro: O Parceiro de Negócio [{parceiro.Codigo} - {parceiro.RazaoSocial}] está sem dados fiscais!";
            if (ChamadoPeloServico && !geraExcessao)
            {
                LogDeErroServico?.Invoke(msgErro, null);
            }
            else
                throw new Exception(msgErro);
        }

        /// <summary>
        /// Only non-blank, all-digit municipality codes are kept, trimmed. Codes that differ only
        /// by surrounding spaces group apart but trim to the same key, which is harmless for the
        /// Contains check.
        /// </summary>
        private List<Municipio> ObterMunicipiosDosEnderecoDeParceiro(List<EnderecoDoParceiro> enderecosDosParceiros, List<Municipio> todosOsMunicipios)
        {
            var municipiosIds = enderecosDosParceiros?.Where(x => !string.IsNullOrEmpty(x.CodigoDoMunicipio?.Trim()) && x.CodigoDoMunicipio.Trim().EhSomenteNumeros())
                .GroupBy(x => x.CodigoDoMunicipio).Select(x => x.Key.Trim()).ToList();

            var municipios = new List<Municipio>();
            // With no valid codes, an empty list comes back without scanning the municipality
            // list.
            if (municipiosIds != null && municipiosIds.Any())
                municipios = todosOsMunicipios.Where(x => municipiosIds.Contains(x.Codigo)).ToList();

            return municipios;
        }

        /// <summary>
        /// Queries the repository only when codes are given; a null or empty list returns an empty
        /// result without a call.
        /// </summary>
        private List<Municipio> ObterMunicipiosDosEnderecoPagamentoNotas(List<string> municipiosIds)
        {
            var municipios = new List<Municipio>();
            if (municipiosIds != null && municipiosIds.Any())
                municipios = _todosOsMunicipios.ObterTodosPor(municipiosIds, (string)null);
            return municipios;
        }

        /// <summary>
        /// A null empresaLocal passes a null database argument to the repository.
        /// </summary>
        private List<Parceiro> ObterParceirosDosBoletosDaEmpresa(EmpresaLocal empresaLocal, List<string> parceirosCodigos)
        {
            var parceiros = _todosOsParceiros.ObterTodosPor(parceirosCodigos, empresaLocal?.BancoDeDados);
            return parceiros;
        }

        /// <summary>
        /// Fills NF-e data only when the contract service recognizes this bank and contract
        /// combination; otherwise it does nothing.
        /// </summary>
        private void AtribuirDadosDoDocumentoParaOBancoQuataInvestimentosCorrespondenteBradesco(IContaCorrenteCobranca contaCorrente, ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
        {
            if (!_servicoDeContratoBancario.EhBancoQuataInvestimentosCorrespondenteBradesco(contaCorrente.Banco, contrato)) return;
            PreencherDadosNfeSeNecessario(boletoDeCobranca, empresaLocal, documentoDeCobranca);
        }

        /// <summary>
        /// Same guard pattern, checked by the account's bank alone, without the contract.
        /// </summary>
        private void AtribuirDadosDoDocumentoParaOBancoIndustrial(IContaCorrenteCobranca contaCorrente, BoletoDeCobranca boletoDeCobranca,
            EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
        {
            if (!_servicoDeContratoBancario.EhBancoIndustrial(contaCorrente.Banco)) return;
            PreencherDadosNfeSeNecessario(boletoDeCobranca, empresaLocal, documentoDeCobranca);
        }

        /// <summary>
        /// Needs both the bank and the contract to match before filling NF-e data.
        /// </summary>
        private void AtribuirDadosDoDocumentoParaOBancoRnxFdicCorrespondenteBradesco(IContaCorrenteCobranca contaCorrente,
            ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca,
            EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
        {
            if (!_servicoDeContratoBancario.EhBancoRnxFdicCorrespondenteBradesco(contaCorrente.Banco, contrato)) return;
            PreencherDadosNfeSeNecessario(boletoDeCobranca, empresaLocal, documentoDeCobranca);
        }

        /// <summary>
        /// Checked by bank only, like the Industrial variant.
        /// </summary>
        private void AtribuirDadosDoDocumentoParaOBancoDycoval(IContaCorrenteCobranca contaCorrente, BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
        {
            if (!_servicoDeContratoBancario.EhBancoDaycoval(contaCorrente.Banco)) return;
            PreencherDadosNfeSeNecessario(boletoDeCobranca, empresaLocal, documentoDeCobranca);
        }
        #endregion
    }
}
