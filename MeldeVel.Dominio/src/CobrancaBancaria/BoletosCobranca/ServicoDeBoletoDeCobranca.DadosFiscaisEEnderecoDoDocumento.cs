/*
 * Fills dicParceiros with the payer data for each bank-slip boleto, keyed by boleto code. Boletos
 * are handled one company at a time. For boletos that come from documents, the fiscal data and
 * payment address are taken from the source document. Manual accounting entries and standalone
 * boletos use instead the fiscal and payment-address records stored for the partner. Each entry
 * holds a one-element partner list, and the partner may carry a linked final beneficiary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.Localizacoes;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.CondicoesDePagamento;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.Sbo.Documentos;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        
        /// <summary>
        /// Boletos whose company code has no match in empresasLocal, whose partner is not found, or
        /// whose document address is missing get no entry in dicParceiros. Because dicParceiros.Add
        /// throws on a key that already exists, the dictionary must not already hold any of the
        /// boleto codes processed here.
        /// </summary>
        private void ObterDadosFiscaisEEnderecoDoDocumentoDeSaida(List<BoletoDeCobranca> boletosDeCobrancas, List<EmpresaLocal> empresasLocal, Dictionary<int, List<Parceiro>> dicParceiros, ContratoBancario contrato)
        {
            var gruposDeBoletosPorEmpresa = boletosDeCobrancas.GroupBy(g => g.EmpresaId).ToList();
            var beneficiariosFinal = new List<Parceiro>();
            
            foreach (var boletosDaEmpresa in gruposDeBoletosPorEmpresa)
            {
                // Boletos are matched to a company by comparing EmpresaId with
                // EmpresaLocal.Codigo. If no company matches, all boletos of that group are
                // skipped.
                var empresaLocal = empresasLocal.FirstOrDefault(e => e.Codigo == boletosDaEmpresa.Key);
                if (empresaLocal == null)
                    continue;

                var codigosParceiros = boletosDaEmpresa.GroupBy(p => p.ParceiroCodigo).Select(x => x.Key).ToList();

                // beneficiariosFinal is assigned only while this setting is on. When it is off,
                // the list stays empty and no ParceiroVinculado is ever set.
                if (_configuracaoGeral.UsarConsolidadorDocumentoComoPagadorBoleto)
                {
                    var codigosBeneficiariosFinal = boletosDaEmpresa.Where(x => !string.IsNullOrEmpty(x.BeneficiarioFinalCodigo)).GroupBy(p => p.BeneficiarioFinalCodigo).Select(x => x.Key).ToList();
                    beneficiariosFinal = ObterParceirosBeneficiariosComEnderecoEDadosFiscais(codigosBeneficiariosFinal, empresaLocal);
                }

                var parceiros = ObterParceirosDosBoletosDaEmpresa(empresaLocal, codigosParceiros);

                var enderecos = new List<EnderecoDoParceiro>();
                // Partner addresses are loaded only under either of these settings. Otherwise the
                // list stays empty, so no payer addresses are appended and no municipalities are
                // loaded.
                if (_configuracaoGeral.UsarEnderecoEDadosFiscaisDoDocumento || _configuracaoGeral.DefinirDadosPagadorDoBoletoNoEnderecoPn)
                    enderecos = ObterEnderecosDosParceiros(codigosParceiros, empresaLocal);

                // Bank accounts are filled in on the shared partner list before any per-boleto
                // handling starts.
                PreencherContasBancariasDosParceirosSeNecessario(contrato, codigosParceiros, empresaLocal, parceiros, contasDosParceiros: null);

                // Boletos of these two types skip the document-address path and are handled
                // further down using the partner's own stored records.
                var tiposConsideradosParaAplicarConsolidacaoOuEnderecoOriginal = new List<TipoDeDocumentoDeBoletoEnum> { TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual, TipoDeDocumentoDeBoletoEnum.BoletoAvulso };
                var boletos = boletosDaEmpresa.Where(b => !tiposConsideradosParaAplicarConsolidacaoOuEnderecoOriginal.Contains(b.TipoDeDocumentoEnum)).ToList();

                if (boletos.Any())
                {
                    var parceirosCodigosNotas = boletos.GroupBy(c => c.ParceiroCodigo).Select(p => p.Key).ToList();
                    var parceirosNotas = parceiros.Where(p => parceirosCodigosNotas.Contains(p.Codigo)).ToList();

                    var boletosSemParcelasAgrupadas = boletos.Where(b => !b.ParcelasAgrupadas).ToList();
                    var boletosComParcelasAgrupadas = boletos.Where(b => b.ParcelasAgrupadas);

                    // For boletos with grouped installments, the source documents come from their
                    // installments. Each distinct combination of boleto, document type and
                    // document becomes one lightweight BoletoDeCobranca entry. If a boleto groups
                    // installments from several documents it produces several entries, and the
                    // lookup by Codigo further down uses only the first one.
                    var boletosIdDocumento = _todosOsBoletoDeCobrancaParcela
                        .ObterPor(boletosComParcelasAgrupadas.Select(b => b.Codigo).ToList())
                        .Where(b => !tiposConsideradosParaAplicarConsolidacaoOuEnderecoOriginal.Contains(b.TipoDeDocumentoEnum))
                        .GroupBy(x => new { x.BoletoId, x.TipoDocumento, x.DocumentoId })
                        .Select(x => new BoletoDeCobranca { Codigo = x.Key.BoletoId, TipoDeDocumento = x.Key.TipoDocumento, DocumentoId = x.Key.DocumentoId }).ToList();
                    
                    // A boleto without grouped installments yields its own single
                    // boleto/type/document entry, which is appended to the grouped ones.
                    var boletosIdDocumentoSemParcelasAgrupada = boletosSemParcelasAgrupadas
                         .Where(b => !b.ParcelasAgrupadas && !tiposConsideradosParaAplicarConsolidacaoOuEnderecoOriginal.Contains(b.TipoDeDocumentoEnum))
                         .GroupBy(x => new { x.Codigo, x.TipoDeDocumento, x.DocumentoId })
                         .Select(x => new BoletoDeCobranca { Codigo = x.Key.Codigo, TipoDeDocumento = x.Key.TipoDeDocumento, DocumentoId = x.Key.DocumentoId }).ToList();

                    if (boletosIdDocumentoSemParcelasAgrupada.Any())
                        boletosIdDocumento.AddRange(boletosIdDocumentoSemParcelasAgrupada);

                    // Address and tax-id data are fetched for all collected documents of this
                    // company in one call.
                    var documentoEndereco = _todosOsDocumentoDoSapEnderecoPagamento.ObterPor(empresaLocal, boletosIdDocumento.Select(x => new IdDoDocumento { DocumentoId = x.DocumentoId, TipoDoDocumento = x.TipoDeDocumento }).ToList());
                    // Municipalities are loaded from the municipality codes found in the partner
                    // addresses, not from the codes on the document addresses.
                    var municipios = ObterMunicipiosDosEnderecoPagamentoNotas(enderecos.GroupBy(e => e.CodigoDoMunicipio).Select(e => e.Key).ToList());

                    boletos.ForEach(b =>
                    {
                        // The result of Copy is checked for null. A boleto whose partner is not
                        // among the loaded partners is therefore skipped.
                        var parceiroBol = parceirosNotas.FirstOrDefault(p => p.Codigo == b.ParceiroCodigo).Copy();
                        
                        if (parceiroBol == null)
                            return;

                        if (beneficiariosFinal.Any())
                        {
                            var beneficiarioFinal = beneficiariosFinal.FirstOrDefault(x => x.Codigo == b.BeneficiarioFinalCodigo);

                            if (beneficiarioFinal != null)
                            {
                                // The final beneficiary is matched by BeneficiarioFinalCodigo.
                                // Boletos without a match keep their partner with no linked
                                // partner.
                                parceiroBol.ParceiroVinculado = beneficiarioFinal;
                            }
                        }

                        var boletoIsDoc = boletosIdDocumento.FirstOrDefault(f => f.Codigo == b.Codigo);

                        if (boletoIsDoc == null)
                            return;

                        // A document address must match both the document id and the SAP object
                        // type of the boleto's document entry. Without a match the boleto gets no
                        // entry.
                        var documentoEnderecoBoleto = documentoEndereco.FirstOrDefault(f => f.DocumentoId == boletoIsDoc.DocumentoId && f.TipoDocumento == boletoIsDoc.TipoDoObjetoDoSap);
                        if (documentoEnderecoBoleto == null)
                            return;

                        // The payment address is built from the document, while its address code
                        // is taken from the partner's default payment address. This is a Pagamento
                        // address.
                        var enderecoParceiro = new EnderecoDoParceiro
                        {
                            TipoDeEnderecoEnum = TipoDeEnderecoEnum.Pagamento,
                            Numero = documentoEnderecoBoleto.Numero,
                            Bairro = documentoEnderecoBoleto.Bairro,
                            Cep = documentoEnderecoBoleto.Cep,
                            Cidade = documentoEnderecoBoleto.Municipio,
                            Estado = documentoEnderecoBoleto.Estado,
                            Complemento = documentoEnderecoBoleto.Complemento,
                            CodigoDoMunicipio = documentoEnderecoBoleto.CodMunicipio,
                            Logradouro = documentoEnderecoBoleto.Logradouro,
                            Pais = documentoEnderecoBoleto.Pais,
                            TipoDeLogradouro = documentoEnderecoBoleto.TipoEndereco,
                            CodigoDoEndereco = parceiroBol.CodigoDoEnderecoPadraoDePagamento,
                            CodigoDoParceiro = parceiroBol.Codigo
                        };

                        // The CNPJ and CPF also come from the document, but they are stored as
                        // fiscal data of type Entrega.
                        var dadosFiscaisParceiro = new DadosFiscaisDoParceiro
                        {
                            TipoDeEnderecoEnum = TipoDeEnderecoEnum.Entrega,
                            Cnpj = documentoEnderecoBoleto.Cnpj,
                            Cpf = documentoEnderecoBoleto.Cpf,
                            CodigoDoParceiro = parceiroBol.Codigo
                        };

                        // The code is trimmed before matching, and a null code is compared as "0".
                        // For example, a CodigoDoMunicipio of " 3550308 " is matched as "3550308".
                        var municipio = municipios.FirstOrDefault(m => m.Codigo == (enderecoParceiro.CodigoDoMunicipio?.Trim() ?? "0"));
                        
                        if (municipio != null)
                            enderecoParceiro.Municipio = municipio;

                        var enderecosDoBoleto = new List<EnderecoDoParceiro> { enderecoParceiro };

                        // Addresses that the partner has flagged as PagadorBoleto are listed after
                        // the document address, so the document address always comes first.
                        var endPagador = enderecos.Where(x => x.PagadorBoleto && x.CodigoDoParceiro == parceiroBol.Codigo).ToList();

                        if (endPagador.Any())
                        {
                            // These address objects come from the shared enderecos list, so a
                            // municipality set here also stays on them for later boletos of the
                            // same partner.
                            endPagador.ForEach(e =>
                            {
                                var endereco = e;

                                if (endereco.Municipio == null)
                                    endereco.Municipio = municipios.FirstOrDefault(m => m.Codigo == (e.CodigoDoMunicipio?.Trim()));
                            });

                            enderecosDoBoleto.AddRange(endPagador);
                        }

                        var parceirosNota = new List<Parceiro> { parceiroBol };

                        // The copied partner is filled from one fiscal record and from the
                        // document address plus any payer addresses.
                        PreencherDadosFiscaisEEnderecoDosParceiros(
                            parceirosNota,
                            new List<DadosFiscaisDoParceiro> { dadosFiscaisParceiro },
                            enderecosDoBoleto,
                            null);

                        dicParceiros.Add(b.Codigo, parceirosNota);
                    });
                }

                // Manual accounting entries and standalone boletos are handled here. If the
                // company has none of them, it moves straight on to the next company.
                var lcms = boletosDaEmpresa.Where(b => tiposConsideradosParaAplicarConsolidacaoOuEnderecoOriginal.Contains(b.TipoDeDocumentoEnum)).ToList();
                if (!lcms.Any())
                    continue;

                var codigosParceirosLcms = lcms.GroupBy(c => c.ParceiroCodigo).Select(p => p.Key).ToList();
                var parceirosDosLcms = parceiros.Where(p => codigosParceirosLcms.Contains(p.Codigo)).ToList();
                // For these boletos, the stored Entrega fiscal data and Pagamento addresses are
                // read from the company's database.
                var dadosFiscaisDosParceiros = _todosOsDadosFiscaisDoParceiro.ObterTodosPor(codigosParceirosLcms, TipoDeEnderecoEnum.Entrega, empresaLocal.BancoDeDados);
                var enderecosDosParceiros = _todosOsEnderecosDoParceiro.ObterTodosPor(codigosParceirosLcms, TipoDeEnderecoEnum.Pagamento, empresaLocal.BancoDeDados);

                // The shared partner objects are filled once, and each boleto then receives its
                // own Copy in a one-element list.
                PreencherDadosFiscaisEEnderecoDosParceiros(parceirosDosLcms, dadosFiscaisDosParceiros, enderecosDosParceiros, null);
                lcms.ForEach(b =>
                {
                    var parceiro = parceirosDosLcms.FirstOrDefault(p => p.Codigo == b.ParceiroCodigo).Copy();
                    if (parceiro == null)
                        return;

                    var parceirosLcm = new List<Parceiro> { parceiro };

                    dicParceiros.Add(b.Codigo, parceirosLcm);
                });
            }
        }

        /// <summary>
        /// This loads the partners with the given codes together with their fiscal data and
        /// addresses, fully filled. An empty code list returns an empty list without running any
        /// queries.
        /// </summary>
        private List<Parceiro> ObterParceirosBeneficiariosComEnderecoEDadosFiscais(List<string> parceirosCodigos, EmpresaLocal empresaLocal)
        {
            if (!parceirosCodigos.Any())
                return new List<Parceiro>();

            var parceiros = ObterParceirosDosBoletosDaEmpresa(empresaLocal, parceirosCodigos);
            var dadosFiscaisDosParceiros = ObterDadosFiscaisDoParceiros(parceirosCodigos, empresaLocal);
            var enderecosDosParceiros = ObterEnderecosDosParceiros(parceirosCodigos, empresaLocal);

            PreencherDadosFiscaisEEnderecoDosParceiros(parceiros, dadosFiscaisDosParceiros, enderecosDosParceiros, null);

            return parceiros;
        }
    }
}
