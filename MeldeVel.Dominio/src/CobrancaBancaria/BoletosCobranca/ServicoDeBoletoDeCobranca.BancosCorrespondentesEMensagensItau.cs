/*
 * Fills a DocumentoCobranca with bank-specific data before the boleto is produced. Most methods
 * first ask _servicoDeContratoBancario whether the account's bank and contract match one bank or
 * correspondent arrangement, and leave the document untouched if not. When they match, they call
 * PreencherDadosNfeSeNecessario or append named MeusCampos entries built from SAP user fields, a
 * TaxOne record or contract settings. Other methods set the recipient address, the campaign image
 * and an HTML table produced by running a templated query from the contract layout. Each method
 * changes the passed document in place and adds entries without removing any earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.Localizacoes;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Applies NFe data only when the account's bank and the contract pass the
        /// Dycoval-correspondent-Bradesco check; any other bank returns at once with no change.
        /// </summary>
        private void AtribuirDadosDoDocumentoParaOBancoDycovalCorrespondenteBradesco(IContaCorrenteCobranca contaCorrente, ContratoBancario contrato,
            BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
        {
            if (!_servicoDeContratoBancario.EhBancoDycovalCorrespondenteBradesco(contaCorrente.Banco, contrato)) return;
            PreencherDadosNfeSeNecessario(boletoDeCobranca, empresaLocal, documentoDeCobranca);
        }

        /// <summary>
        /// Same gate-then-fill pattern as the Dycoval method, keyed on the Pine correspondent
        /// check.
        /// </summary>
        private void AtribuirDadosDoDocumentoParaOBancoPineCorrespondenteBradesco(IContaCorrenteCobranca contaCorrente, ContratoBancario contrato,
            BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
        {
            if (!_servicoDeContratoBancario.EhBancoPineBancoCorrespondenteBradesco(contaCorrente.Banco, contrato)) return;
            PreencherDadosNfeSeNecessario(boletoDeCobranca, empresaLocal, documentoDeCobranca);
        }


        /// <summary>
        /// Runs only for Itau accounts whose contract has GerarMensagem7FrenteBoleto set. It
        /// appends the SAP document's user fields, a NumeroDoDocumento value and the contract's
        /// OutrasInformacoes1 to CamposBoleto. Entries are added, not replaced, so a second call on
        /// the same document adds a second set.
        /// </summary>
        private void ObterDadosMensagem7FrenteBoletoItauNf(IContaCorrenteCobranca contaCorrente, ContratoBancario contrato,
            BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
        {
            if (!_servicoDeContratoBancario.EhBancoItau(contaCorrente.BancoNumero)) return;
            if (!contrato.GerarMensagem7FrenteBoleto) return;
            // These four SAP user fields are requested; each one returned becomes a boleto field
            // named by its SAP key.
            var listaCamposDeUsuario = new List<string>
            {

                "U_IB_Info01",
                "U_IB_Info02",
                "U_IB_Info03",
                "U_IB_Info04"
            };
            // The SAP document is identified by the boleto's document id together with its
            // document type.
            var idDocumento = new IdDoDocumento
            {
                DocumentoId = boletoDeCobranca.DocumentoId,
                TipoDoDocumento = boletoDeCobranca.TipoDeDocumento
            };
            var documentoDoSap = _todosOsDocumentosDoSap.ObterComCampoDeUsuario(empresaLocal, idDocumento, listaCamposDeUsuario.ToArray());
            // A missing SAP document is treated as an error that stops this boleto's data
            // assembly, rather than being skipped.
            if (documentoDoSap == null)
                throw new Exception(string.Format("Documento [{0}]  do tipo [{1}] não encontrado no SAP", boletoDeCobranca.DocumentoId, boletoDeCobranca.TipoDeDocumentoEnum.GetDescription()));

            // Each user field is copied under its SAP field name, so templates must refer to names
            // such as U_IB_Info01 directly.
            foreach (var campo in documentoDoSap.CamposDeUsuario)
            {
                documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
                {
                    Nome = campo.Key,
                    Valor = campo.Value
                });
            }

            // The value that ChecaBoletosAgrupadosUsuarioDoNumeroDeDocumento derives from the
            // contract, boleto and company is stored under the fixed name NumeroDoDocumento.
            var getFirtNfFromAggrBoleto = ChecaBoletosAgrupadosUsuarioDoNumeroDeDocumento(contrato, boletoDeCobranca, empresaLocal);
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "NumeroDoDocumento",
                Valor = getFirtNfFromAggrBoleto
            });

            // Taken from the contract, so every boleto under the same contract gets the same
            // OutrasInformacoes1 text.
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "OutrasInformacoes1",
                Valor = contrato.OutrasInformacoes1
            });
        }

        /// <summary>
        /// Runs only for Itau accounts of companies with UsaTaxNfse set. It loads the TaxOne record
        /// for the boleto's SAP object type and DocEntry and copies its values into CamposBoleto,
        /// one named field per value. If the record is absent it throws instead of producing a
        /// boleto without NFS-e data.
        /// </summary>
        private void ObterDadosMensagemCustomizadaItauNfse(IContaCorrenteCobranca contaCorrente, BoletoDeCobranca boletoDeCobranca,
            EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
        {
            if (!_servicoDeContratoBancario.EhBancoItau(contaCorrente.BancoNumero)) return;
            if (!empresaLocal.UsaTaxNfse) return;
            // The lookup uses the SAP object type, not the boleto document type that the Itau NF
            // method uses.
            var documentoDoTaxOne = _todosOsTaxOneDocumento.ObterPor(empresaLocal, boletoDeCobranca.TipoDoObjetoDoSap, boletoDeCobranca.DocumentoId);
            if (documentoDoTaxOne == null)
                throw new Exception($"Nota Fiscal de DocEntry[{boletoDeCobranca.DocumentoId}] não encontrada no TaxOne");
            // CodigoFlash comes from the current account's OutrasInformacoes1, not from the TaxOne
            // record or the contract.
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "CodigoFlash",
                Valor = contaCorrente.OutrasInformacoes1
            });
            // From here on, each field name matches the TaxOne property it reads, so a template
            // uses the property name to place the value.
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "Discriminacao",
                Valor = documentoDoTaxOne.Discriminacao
            });
            // The block of provider (Prestador) fields starts here: identity, address and contact
            // data of the issuer.
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "CnpjPrestador",
                Valor = documentoDoTaxOne.CnpjPrestador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "SerialNfSe",
                Valor = documentoDoTaxOne.SerialNfSe
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "DataDeEmissao",
                Valor = documentoDoTaxOne.DataDeEmissao
            });
            // NumeroRps and ChaveNfe are added alongside the NFS-e serial, so templates can show
            // whichever identifier they need.
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "NumeroRps",
                Valor = documentoDoTaxOne.NumeroRps
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "ChaveNfe",
                Valor = documentoDoTaxOne.ChaveNfe
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "InscricaoMunicipalPrestador",
                Valor = documentoDoTaxOne.InscricaoMunicipalPrestador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "RazaoSocialPrestador",
                Valor = documentoDoTaxOne.RazaoSocialPrestador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "EnderecoPrestador",
                Valor = documentoDoTaxOne.EnderecoPrestador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "MunicipioPrestador",
                Valor = documentoDoTaxOne.MunicipioPrestador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "UfPrestador",
                Valor = documentoDoTaxOne.UfPrestador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "IbgePrestador",
                Valor = documentoDoTaxOne.IbgePrestador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "CepPrestador",
                Valor = documentoDoTaxOne.CepPrestador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "TelefonePrestador",
                Valor = documentoDoTaxOne.TelefonePrestador
            });
            // The block of taker (Tomador) fields starts here, mirroring the provider block with
            // the customer's document, address and contact data.
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "CpfCnpjTomador",
                Valor = documentoDoTaxOne.CpfCnpjTomador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "InscricaoMunicipalTomador",
                Valor = documentoDoTaxOne.InscricaoMunicipalTomador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "RazaoSocialTomador",
                Valor = documentoDoTaxOne.RazaoSocialTomador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "LogradouroTomador",
                Valor = documentoDoTaxOne.LogradouroTomador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "NumeroEnderecoTomador",
                Valor = documentoDoTaxOne.NumeroEnderecoTomador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "BairroTomador",
                Valor = documentoDoTaxOne.BairroTomador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "CidadeTomador",
                Valor = documentoDoTaxOne.CidadeTomador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "UfTomador",
                Valor = documentoDoTaxOne.UfTomador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "IbgeTomador",
                Valor = documentoDoTaxOne.IbgeTomador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "CepTomador",
                Valor = documentoDoTaxOne.CepTomador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "TelefoneTomador",
                Valor = documentoDoTaxOne.TelefoneTomador
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "EmailTomador",
                Valor = documentoDoTaxOne.EmailTomador
            });
            // The service item code is followed by the tax and value amounts, each passed through
            // as the TaxOne value without any conversion.
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "ItemListaServico",
                Valor = documentoDoTaxOne.ItemListaServico
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "ValorPis",
                Valor = documentoDoTaxOne.ValorPis
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "ValorCofins",
                Valor = documentoDoTaxOne.ValorCofins
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "ValorIr",
                Valor = documentoDoTaxOne.ValorIr
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "ValorInss",
                Valor = documentoDoTaxOne.ValorInss
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "ValorCsll",
                Valor = documentoDoTaxOne.ValorCsll
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "ValorDeducoes",
                Valor = documentoDoTaxOne.ValorDeducoes
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "ValorDescontoIncondicionado",
                Valor = documentoDoTaxOne.ValorDescontoIncondicionado
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "ValorDescontoCondicionado",
                Valor = documentoDoTaxOne.ValorDescontoCondicionado
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "ValorOutrasRetencoes",
                Valor = documentoDoTaxOne.ValorOutrasRetencoes
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "ValorServico",
                Valor = documentoDoTaxOne.ValorServico
            });
            // ValorLiquido is copied as TaxOne reports it; it is not recomputed here from
            // ValorServico and the retentions.
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "ValorLiquido",
                Valor = documentoDoTaxOne.ValorLiquido
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "ValorAliquotaIss",
                Valor = documentoDoTaxOne.ValorAliquotaIss
            });
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "ValorIss",
                Valor = documentoDoTaxOne.ValorIss
            });
            // IssRetido is the last field. The method adds 42 entries in total, CodigoFlash
            // included.
            documentoDeCobranca.CamposBoleto.Add(new Infra.Arquivos.CobrancaBancaria.MeusCampos
            {
                Nome = "IssRetido",
                Valor = documentoDoTaxOne.IssRetido
            });
        }

        /// <summary>
        /// Either check is enough: the method returns only when the bank is neither a Daycoval
        /// correspondent of Itau nor Daycoval itself.
        /// </summary>
        private void AtribuirDadosDoDocumentoParaOBancoDaycovalOuDaycovalCorrespondenteItau(IContaCorrenteCobranca contaCorrente, ContratoBancario contrato,
            BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
        {
            if (!_servicoDeContratoBancario.EhBancoDaycovalCorrespondenteItau(contaCorrente.Banco, contrato)
                && !_servicoDeContratoBancario.EhBancoDaycoval(contaCorrente.Banco)) return;
            PreencherDadosNfeSeNecessario(boletoDeCobranca, empresaLocal, documentoDeCobranca);
        }

        /// <summary>
        /// Boletos for manual journal entries are skipped before any lookup. For other documents
        /// the recipient address is read from SAP, and nothing changes when SAP has no address for
        /// the document.
        /// </summary>
        private void AtualizaEnderecoDeDestinatarioNoPagadorDoBoleto(ContratoBancario contrato, DocumentoCobranca documentoDeCobranca, EmpresaLocal empresaLocal, BoletoDeCobranca boletoDeCobranca)
        {
            if (boletoDeCobranca.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual) return;

            var idDoDocumento = new IdDoDocumento
            {
                DocumentoId = boletoDeCobranca.DocumentoId,
                TipoDoDocumento = boletoDeCobranca.TipoDeDocumento
            };
            var documentoComEnderecoDestinatario = _todosOsDocumentoDoSapEnderecoDestinatario.ObterPor(empresaLocal, idDoDocumento);
            if (documentoComEnderecoDestinatario == null) return;
            // The contract's tag settings are copied only after an address was found, so a
            // document without an address keeps whatever tag settings it already had.
            documentoDeCobranca.UsarTagDestinatarioReciboPagador = contrato.UsarTagDestinatarioReciboPagador;
            documentoDeCobranca.TagParaEnderecoDestinatario = contrato.TagParaEnderecoDestinatario;
            documentoDeCobranca.EnderecoDestinatarioReciboPagador = FormatarEnderecoDestinatario(empresaLocal, documentoComEnderecoDestinatario);
        }

        /// <summary>
        /// Builds an HTML fragment in the order line break, street line, neighbourhood,
        /// municipality, state, then "CEP:" and the postal code. The later parts are separated by "
        /// - ".
        /// </summary>
        private string FormatarEnderecoDestinatario(EmpresaLocal empresaLocal, DocumentoDoSapEnderecoDestinatario documentoComEnderecoDestinatario)
        {
            // The leading "<br>" puts the address on its own line when the fragment is inserted
            // into HTML.
            var enderecoCompleto = "<br>";
            enderecoCompleto += FormataEnderecoComTipoRuaNumeroComplemento(documentoComEnderecoDestinatario);
            // The municipality name comes from the registry by code in the company's database;
            // when that lookup returns null, the name stored on the SAP document is used.
            var nomeMunicipio = _todosOsMunicipios.ObterPor(documentoComEnderecoDestinatario.CodMunicipio, empresaLocal.BancoDeDados)?.Nome ?? documentoComEnderecoDestinatario.Municipio;
            // Only the neighbourhood is stripped of accents here; the municipality, state and
            // postal code are appended as they are.
            enderecoCompleto += documentoComEnderecoDestinatario.Bairro.RemoverAcentos();
            enderecoCompleto += " - " + nomeMunicipio;
            enderecoCompleto += " - " + documentoComEnderecoDestinatario.Estado;
            enderecoCompleto += " - CEP: " + documentoComEnderecoDestinatario.Cep;

            return enderecoCompleto;
        }

        /// <summary>
        /// Joins type, street, number and complement as "Tipo Logradouro, Numero - Complemento",
        /// stripping accents from each. Trim removes only outer whitespace, so "Rua", "Flores",
        /// "10" and an empty complement give "Rua Flores, 10 -".
        /// </summary>
        private string FormataEnderecoComTipoRuaNumeroComplemento(DocumentoDoSapEnderecoDestinatario enderecoDestinatarios)
        {
            var enderecoCompleto = enderecoDestinatarios.TipoEndereco.RemoverAcentos() + " " + enderecoDestinatarios.Logradouro.RemoverAcentos() + ", "
                                   + enderecoDestinatarios.Numero.RemoverAcentos() + " - " + enderecoDestinatarios.Complemento.RemoverAcentos();
            return enderecoCompleto.Trim();
        }

        /// <summary>
        /// Always replaces ImagemCampanha with the contract's image path, height and width, even
        /// when the contract has no path set.
        /// </summary>
        private void AtribuirImagemDeCampanha(ContratoBancario contrato, DocumentoCobranca documentoCobranca)
        {
            documentoCobranca.ImagemCampanha = new Imagem
            {
                Arquivo = contrato.DiretorioImagemCampanha,
                Altura = contrato.ImagemCampanhaAltura,
                Largura = contrato.ImagemCampanhaLargura
            };
        }

        /// <summary>
        /// Runs only when the layout name contains "Personalizado" (case-sensitive) and the
        /// contract layout has a query. It converts old template fields, fills each query parameter
        /// from the boleto's field values, runs the query and renders the rows as an HTML table.
        /// </summary>
        private void MontarTabelaHtmlParaLayoutDeBoleto(ContratoBancario contrato, DocumentoCobranca documentoCobranca,
            BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal)
        {
            if (!contrato.LayoutDoBoleto.Contains("Personalizado")) return;

            var queryTabelaCustomizada = contrato.ContratoLayout.Query;

            if (string.IsNullOrEmpty(queryTabelaCustomizada)) return;

            // Old-style field placeholders are converted before the parameters are extracted, so
            // parameter names follow the converted syntax.
            var queryComConversao = _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(queryTabelaCustomizada);
            // The parameters come back as a DataTable; a null result means none, and the query is
            // then run with no values substituted.
            var parametrosDaQuery = _todasAsTemplateDeString.ObterParametrosDaQuery(queryComConversao);
            // Current field values of this boleto, looked up by parameter name below.
            var camposDoBoleto = _todosOsBoletosDeCobranca.ObterCamposDoBoletoEValor(boletoDeCobranca, empresaLocal);
            var campos = new Dictionary<string, object>();
            if (parametrosDaQuery != null)
            {
                // Each row's first column holds one parameter name.
                foreach (DataRow parametroDaQuery in parametrosDaQuery.Rows)
                {
                    var parametroStr = parametroDaQuery[0];
                    var campoValor = camposDoBoleto[parametroStr.ToString()];
                    // Parameters whose boleto value is null are left out of the substitution map.
                    if (campoValor == null)
                    {
                        continue;
                    }

                    // The boleto document type enum is sent as its integer value so the query
                    // receives a number; all other values pass through unchanged.
                    var campoValorBaseDados = campoValor.GetType() == typeof(TipoDeDocumentoDeBoletoEnum)
                        ? ((TipoDeDocumentoDeBoletoEnum)campoValor).To<int>()
                        : (object)campoValor;

                    // Dictionary.Add throws if the same parameter name appears in two rows.
                    campos.Add(parametroStr.ToString(), campoValorBaseDados);
                }
            }

            var queryComParametrosConvertidos = _todasAsTemplateDeString.ObterTemplateDaString(campos, queryComConversao);

            DataTable queryDados;
            // A failing query is rethrown with the database message and the full substituted query
            // text, to help diagnose template output.
            try
            {
                queryDados = _todasAsExecucaoDeQuery.ObterExecucaoDeQuery(queryComParametrosConvertidos);
            }
            catch (Exception exception)
            {
                throw new Exception("Erro [" + exception.Message + "] na execução da Query [" + queryComParametrosConvertidos + "]");
            }

            // A null result leaves TabelaCustomizada unchanged.
            if (queryDados == null) return;

            // The builder is assigned even when the query returned no rows; TabelaCustomizada is
            // then an empty builder rather than unchanged.
            var strTabelaCustomizada = new StringBuilder();
            strTabelaCustomizada.Append("");
            ObterStringParaTabelaCustomizada(queryDados, strTabelaCustomizada);
            documentoCobranca.TabelaCustomizada = strTabelaCustomizada;
        }

        /// <summary>
        /// Writes one &lt;tr&gt; per row and one &lt;td&gt; per cell. Only decimal, DateTime,
        /// string and int values produce text; any other type, DBNull included, leaves an empty
        /// cell. Decimals use the current culture, so 1234.5 becomes "1.234,50" under pt-BR.
        /// </summary>
        private void ObterStringParaTabelaCustomizada(DataTable queryDados, StringBuilder strTabelaCustomizada)
        {
            if (queryDados.Rows.Count == 0) return;

            foreach (DataRow tableRow in queryDados.Rows)
            {
                strTabelaCustomizada.Append("<tr>");

                foreach (var tableCell in tableRow.ItemArray)
                {
                    // Every cell, including one left empty, is wrapped in the same small font tag,
                    // so the column count always matches the query.
                    strTabelaCustomizada.Append("<td><font small size=1px>");
                    var valor = tableCell;
                    if (valor is decimal)
                        strTabelaCustomizada.Append($"{valor:N2}");
                    if (valor is DateTime)
                        strTabelaCustomizada.Append($"{valor:dd/MM/yyyy}");
                    if (valor is string)
                        strTabelaCustomizada.Append($"{valor}");
                    if (valor is int)
                        strTabelaCustomizada.Append($"{valor}");
                    strTabelaCustomizada.Append("</font></td>");
                }
                strTabelaCustomizada.Append("</tr>");
            }
        }
        /// <summary>
        /// Gate-then-fill pattern for the ParaSa correspondent of Bradesco.
        /// </summary>
        private void AtribuirDadosDoDocumentoParaOBancoParaSaCorrespondenteBradesco(IContaCorrenteCobranca contaCorrente, ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca,
            EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
        {
            if (!_servicoDeContratoBancario.EhBancoParaSaBancoCorrespondenteBradesco(contaCorrente.Banco, contrato)) return;
            PreencherDadosNfeSeNecessario(boletoDeCobranca, empresaLocal, documentoDeCobranca);
        }

        /// <summary>
        /// Gate-then-fill pattern for the Athena correspondent of Bradesco.
        /// </summary>
        private void AtribuirDadosDoDocumentoParaAthenaBancoCorrespondenteBradesco(IContaCorrenteCobranca contaCorrente, ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca,
            EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
        {
            if (!_servicoDeContratoBancario.EhAthenaBancoCorrespondenteBradesco(contaCorrente.Banco, contrato)) return;
            PreencherDadosNfeSeNecessario(boletoDeCobranca, empresaLocal, documentoDeCobranca);
        }

        /// <summary>
        /// Gate-then-fill pattern for the LsInter correspondent of Bradesco.
        /// </summary>
        private void AtribuirDadosDoDocumentoParaLsInterBancoCorrespondenteBradesco(IContaCorrenteCobranca contaCorrente, ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca,
            EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
        {
            if (!_servicoDeContratoBancario.EhLsInterBankCorrespondenteBradesco(contaCorrente.Banco, contrato)) return;
            PreencherDadosNfeSeNecessario(boletoDeCobranca, empresaLocal, documentoDeCobranca);
        }

        /// <summary>
        /// Gate-then-fill pattern for the Fdic correspondent of Bradesco.
        /// </summary>
        private void AtribuirDadosDoDocumentoParaFdicCorrespondenteBradesco(IContaCorrenteCobranca contaCorrente, ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca,
            EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
        {
            if (!_servicoDeContratoBancario.EhFdicCorrespondenteBradesco(contaCorrente.Banco, contrato)) return;
            PreencherDadosNfeSeNecessario(boletoDeCobranca, empresaLocal, documentoDeCobranca);
        }

        /// <summary>
        /// Runs only for the Sifra correspondent of Bradesco. It adds the partner's phone, then the
        /// NFe data, and, when not building a remessa, a CodigoUsoBanco field. These entries go to
        /// MeusCampos, not CamposBoleto.
        /// </summary>
        private void AtribuirDadosDoDocumentoParaSifraCorrespondenteBradesco(IContaCorrenteCobranca contaCorrente, ContratoBancario contrato,
            BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca, bool ehRemessa, Parceiro parceiro)
        {
            if (!_servicoDeContratoBancario.EhSifraCorrespondenteBradesco(contaCorrente.Banco, contrato)) return;

            // A phone field is added only when there is a partner with a non-empty Telefone1.
            // Telefone2 is appended directly, and the joined text passes through MaxLength(25),
            // RemovaSimbolos and RemoverAcentos in that order.
            if (!string.IsNullOrEmpty(parceiro?.Telefone1))
            {
                var telefone1 = new MeusCampos
                {
                    Nome = "Telefone1",
                    Valor = (parceiro.Telefone1 + parceiro.Telefone2).MaxLength(25).RemovaSimbolos().RemoverAcentos()
                };

                documentoDeCobranca.MeusCampos.Add(telefone1);
            }
            PreencherDadosNfeSeNecessario(boletoDeCobranca, empresaLocal, documentoDeCobranca);

            // For a remessa the method stops after the NFe data, so CodigoUsoBanco is never added
            // there.
            if (ehRemessa) return;

            var codigoUsoBanco = new MeusCampos
            {
                Nome = "CodigoUsoBanco",
                Valor = contrato.CodigoUsoDoBanco
            };
            // The field passes through ObterValorEspacoEmHtml before it is added.
            ObterValorEspacoEmHtml(codigoUsoBanco);

            documentoDeCobranca.MeusCampos.Add(codigoUsoBanco);
        }
    }
}
