/*
 * Fills a cobrança document (DocumentoCobranca) and its boleto with rules that depend on the bank
 * and the contract. It sets the payer's e-mail, the protest instruction, the sacador avalista, and
 * extra MeusCampos entries such as CodigoUsoBanco, CodigoCIP and NumeroCarteiraBancoCorrespondido.
 * Bank identity always comes from _servicoDeContratoBancario, and several helpers only mutate the
 * document or add fields when their bank check matches. It also works out the discount percentage
 * from the contract's discount modality, adds fines and interest for late boletos, and may move
 * the due date. ObterContaCorrente stores the remessa flag in EhRemessa, and many helpers take
 * ehRemessa to choose between remessa output and HTML output.
 */
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.Bancos;
using System;
using System.Collections.Generic;
using MeldeVel.Infra.Tipos.Extensoes;
 using MeldeVel.Dominio.CobrancaBancaria.Excecoes;
 
 namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        private static void AtribuirEnderecoDeEmailParaSacado(ContratoBancario contrato, Parceiros.Parceiro parceiro, DocumentoCobranca documentoDeCobranca, EntidadeBancaria sacado)
        {
            // A null, empty or whitespace-only e-mail leaves both the document and the sacado
            // untouched.
            if (string.IsNullOrEmpty(parceiro.Email?.Trim())) return;

            // The GeraRegistroEmail flag is added only for 240-type layouts or when the contract
            // says the bank sends the boleto by e-mail. The sacado's e-mail below is set in every
            // case, untrimmed as stored on the parceiro.
            if (EhLayout240(contrato.LayoutDeRemessa) || contrato.BancoEnviaBoletoPorEmail)
            {
                var meusCampos = new MeusCampos {Nome = "GeraRegistroEmail", Valor = "S"};
                documentoDeCobranca.MeusCampos.Add(meusCampos);
            }

            sacado.EnderecoDeEmail = parceiro.Email;
        }

        private static bool EhLayout240(string layoutDeRemessa)
        {
            // Null or empty gives false. Otherwise any layout whose upper-cased, trimmed text
            // contains "240" matches, e.g. "cnab240 " gives true.
            return !string.IsNullOrEmpty(layoutDeRemessa) &&
                   layoutDeRemessa.ToUpper().Trim().Contains("240");
        }

        /// <summary>
        /// Instrucao2 is always overwritten. It gets the day count only for the combined
        /// EhBeldeLor, CNAB 641 and business-day-protest case, and "00" otherwise.
        /// </summary>
        private void AtribuirProtestoCustomizado(IContaCorrenteCobranca contaCorrente, ContratoBancario contrato, DocumentoCobranca documentoDeCobranca)
        {
            var ehBb = _servicoDeContratoBancario.EhBeldeLor(contaCorrente.Banco);
            var ehCnab641 = _servicoDeContratoBancario.EhLayoutCnab641(contrato.LayoutDeRemessa);
            var ehProtestoDiaUtil = contrato.ProtestarEmDiasUteis;
            // Five days still counts as not above five, so 1 to 5 days keep the custom
            // instruction.
            var protestoSuperiorACinco = documentoDeCobranca.ProtestarEmDias > 5;

            var ehProtestoBbCustomizado = ehBb && ehCnab641 && ehProtestoDiaUtil && !protestoSuperiorACinco;
            if (ehProtestoBbCustomizado)
            {
                // The count is zero-padded to two characters, e.g. 3 becomes "03" and 5 becomes
                // "05". With 7 days the else branch gives "00".
                documentoDeCobranca.Instrucao2 = documentoDeCobranca.ProtestarEmDias.ToString().PadLeft(2, '0');
            }
            else documentoDeCobranca.Instrucao2 = "00";
        }

        private void AtribuiSacadorAvalistaDaycoval(ContratoBancario contrato, DocumentoCobranca documentoDeCobranca, IContaCorrenteCobranca contaCorrente, EmpresaLocal empresaLocal, Dictionary<int, IEntidadeBancaria> dicionarioCendenteEmpresa, bool ehRemessa)
        {
            // Applies only when generating a remessa for the bank matched by EhBancoDaycoval, and
            // only when the local company differs from the contract's company.
            var ehDycovalRemessa = ehRemessa && _servicoDeContratoBancario.EhBancoDaycoval(contaCorrente.Banco) && empresaLocal.Codigo != contrato.EmpresaId;
            // An existing sacador avalista name is never replaced here. This reads
            // SacadorAvalista.Nome, so SacadorAvalista must already be non-null.
            if (!ehDycovalRemessa || !string.IsNullOrEmpty(documentoDeCobranca.SacadorAvalista.Nome)) return;
            // FirstOrDefault on a dictionary with no matching key yields a default pair whose
            // Value is null, which the next check turns into an early return.
            var empresaEmContrato = dicionarioCendenteEmpresa.FirstOrDefault(x => x.Key == empresaLocal.Codigo).Value;

            if (empresaEmContrato == null) return;
            // The local company's own name, document number and inscription type become the
            // sacador avalista.
            documentoDeCobranca.SacadorAvalista = new EntidadeBancaria
            {
                Nome = empresaEmContrato.Nome,
                CnpjCpf = empresaEmContrato.CnpjCpf,
                TipoDeInscricao = empresaEmContrato.TipoDeInscricao
            };
        }

        private void AtribuiSacadorAvalista(ContratoBancario contrato, DocumentoCobranca documentoDeCobranca, bool ehRemessa)
        {
            // A guarantor already on the document wins over contract and licence data.
            if (!string.IsNullOrEmpty(documentoDeCobranca.SacadorAvalista.Nome)) return;

            // Uses the first licence whose modality matches the document's boleto modality. A null
            // Licencas list gives no licence.
            var licenca = contrato.Licencas?.FirstOrDefault(x => x.ModalidadeEnum == documentoDeCobranca.ModalidadeDeBoleto);
            // If neither the contract nor that licence names a guarantor, the document stays as it
            // is.
            if (string.IsNullOrEmpty(contrato.SacadorAvalista) && string.IsNullOrEmpty(licenca?.SacadorAvalista)) return;

            // The ?? chains fall back to the licence only when the contract value is null, so an
            // empty contract string still wins. The inscription type is always derived from the
            // contract, not from the licence.
            documentoDeCobranca.SacadorAvalista = new EntidadeBancaria
            {
                Nome = contrato.SacadorAvalista ?? licenca?.SacadorAvalista ?? "",
                CnpjCpf = contrato.SacadorAvalistaCnpjCpf ?? licenca?.CnpjCpfSacador ?? "",
                TipoDeInscricao = ObterTipoInscricaoSacadorAvalista(contrato)
            };


            // For a remessa only the SacadorAvalista entity is set. The extra MeusCampos entry
            // below is used only outside a remessa.
            if (ehRemessa) return;

            //campo caso esteja zerado o nosso numero no sacador avalista nao salve
            if (string.IsNullOrEmpty(contrato.SacadorAvalistaCnpjCpf)) return;



            // Only the contract's document number is written here. A number that came from the
            // licence never produces this field.
            var meusCampos = new MeusCampos { Nome = "SacadorAvalistaCNPJouCPF", Valor = contrato.SacadorAvalistaCnpjCpf };
            documentoDeCobranca.MeusCampos.Add(meusCampos);
        }

        private EnumTipoDeInscricaoGenerico ObterTipoInscricaoSacadorAvalista(ContratoBancario contrato)
        {
            // A blank document number or an undefined CPF/CNPJ type both produce the same
            // out-of-range value, -1 cast to EnumTipoDeInscricaoGenerico, which matches no named
            // member shown here.
            if (string.IsNullOrEmpty(contrato.SacadorAvalistaCnpjCpf?.Trim())) return (EnumTipoDeInscricaoGenerico)(- 1);
            if (contrato.SacadorAvalistaTipoCnpjCpfEnum == TipoDeCpfCnpjEnum.NaoDefinido) return (EnumTipoDeInscricaoGenerico) (-1);

            // Any defined type other than Cpf is treated as Cnpj.
            return contrato.SacadorAvalistaTipoCnpjCpfEnum == TipoDeCpfCnpjEnum.Cpf
                ? EnumTipoDeInscricaoGenerico.Cpf
                : EnumTipoDeInscricaoGenerico.Cnpj;
        }

        private void RemoverUsoDoBancoParaBradescoBeldeLorBanrisul(ContratoBancario contrato,
            IContaCorrenteCobranca conta, DocumentoCobranca documentoDeCobranca, bool ehRemessa)
        {
            // Only the three banks matched by EhBradesco, EhBeldeLor and EhBanrisul get the
            // bank-use code. Every other bank returns with the document unchanged.
            if (!_servicoDeContratoBancario.EhBradesco(conta.Banco) &&
                !_servicoDeContratoBancario.EhBeldeLor(conta.Banco) && 
                !_servicoDeContratoBancario.EhBanrisul(conta.Banco) ) return;

            var meusCampos = new MeusCampos {Nome = "CodigoUsoBanco", Valor = contrato.CodigoUsoDoBanco};
            // UsoDoBanco keeps the raw contract value. Only the MeusCampos copy may be replaced
            // below.
            documentoDeCobranca.UsoDoBanco = contrato.CodigoUsoDoBanco;

            // Outside a remessa a null or zero code in the field becomes an HTML non-breaking
            // space, so the printed boleto shows a blank instead of 0.
            if(!ehRemessa) ObterValorEspacoEmHtml(meusCampos);
            documentoDeCobranca.MeusCampos.Add(meusCampos);
        }

        private void VerificaDataDeJurosMoraParaBancoSicoob(IContaCorrenteCobranca contaCorrente, DocumentoCobranca documentoDeCobranca)
        {
            // Only for the bank matched by EhBancoSicoob. It adds the fixed carteira value "2" as
            // NumeroCarteiraBancoCorrespondido.
            if(!_servicoDeContratoBancario.EhBancoSicoob(contaCorrente.Banco)) return;

            var meusCampos = new MeusCampos
            {
                Nome = "NumeroCarteiraBancoCorrespondido",
                Valor = "2"
            };

            documentoDeCobranca.MeusCampos.Add(meusCampos);
        }

        private void VerificaSafraCorrespondeBradesco(IContaCorrenteCobranca contaCorrente, BoletoDeCobranca boletoDeCobranca, DocumentoCobranca documentoDeCobranca)
        {
            // Needs both the correspondent match from EhSafraCorrespondenteBradesco and a
            // standalone (BoletoAvulso) modality before adding the same fixed "2" field.
            if(!_servicoDeContratoBancario.EhSafraCorrespondenteBradesco(contaCorrente)) return;
            if (boletoDeCobranca.ModalidadeEnum != ModalidadeDeBoletoEnum.BoletoAvulso) return;
            var meusCampos = new MeusCampos
            {
                Nome = "NumeroCarteiraBancoCorrespondido",
                Valor = "2"
            };

            documentoDeCobranca.MeusCampos.Add(meusCampos);
        }

        private void VerificaSeEhBancoDaycovalOuSicoOb(ContratoBancario contrato, IContaCorrenteCobranca contaCorrente, DocumentoCobranca documentoDeCobranca, bool ehRemessa)
        {
            // Both helpers run in this order and each checks its own bank. If both ever matched,
            // the Sicoob step's sacador avalista would replace any set by the Daycoval step.
            SeForBancoDycoval(contrato, contaCorrente, documentoDeCobranca, ehRemessa);
            SeForBancoSicoob(contrato, contaCorrente, documentoDeCobranca);
        }

        private void SeForBancoSicoob(ContratoBancario contrato, IContaCorrenteCobranca conta, DocumentoCobranca documentoCobranca)
        {
            // For this bank the sacador avalista is always replaced with contract data, even when
            // a guarantor is already set and even when the contract values are null.
            if(!_servicoDeContratoBancario.EhBancoSicoob(conta.Banco)) return;

            documentoCobranca.MeusCampos.Add(new MeusCampos { Nome = "SacadorAvalistaCNPJouCPF", Valor = contrato.SacadorAvalistaCnpjCpf });
            documentoCobranca.SacadorAvalista = new EntidadeBancaria
            {
                Nome = contrato.SacadorAvalista,
                CnpjCpf = contrato.SacadorAvalistaCnpjCpf,
                TipoDeInscricao = ObterTipoInscricaoSacadorAvalista(contrato)
            };
        }

        private void SeForBancoDycoval(ContratoBancario contrato, IContaCorrenteCobranca conta,
            DocumentoCobranca documentoCobranca, bool ehRemessa)
        {
            // The match depends on both the account's bank and the contract, as judged by
            // EhBancoDycovalCorrespondenteBradesco.
            if(!_servicoDeContratoBancario.EhBancoDycovalCorrespondenteBradesco(conta.Banco, contrato)) return;
            var meusCampos = new MeusCampos {Nome = "CodigoUsoBanco", Valor = contrato.CodigoUsoDoBanco};
            // The field is added to the list before it is adjusted. ObterValorEspacoEmHtml changes
            // this same instance, so the list entry shows the change.
            documentoCobranca.MeusCampos.Add(meusCampos);

            if (!ehRemessa)
            {
                ObterValorEspacoEmHtml(meusCampos);
            }

            // CodigoCIP is added whatever the contract's value, even null.
            var cip = new MeusCampos { Nome = "CodigoCIP", Valor = contrato.CodigoCip };
            documentoCobranca.MeusCampos.Add(cip);

            // A blank guarantor name stops here, leaving any existing SacadorAvalista in place.
            // Otherwise it is replaced by an entity that carries only the name.
            if (string.IsNullOrEmpty(contrato.SacadorAvalista?.Trim())) return;

            documentoCobranca.SacadorAvalista = new EntidadeBancaria
            {
                Nome = contrato.SacadorAvalista
            };
        }

        private void ObterValorEspacoEmHtml(MeusCampos meuCampo)
        {
            // Null, or a value that To<int> reads as 0, is replaced in place. For example "000"
            // becomes "&nbsp;" while "237" is kept.
            if (meuCampo.Valor == null || meuCampo.Valor.To<int>() == 0)
            {
                meuCampo.Valor = "&nbsp;"; // valor do espaco em branco
            }
        }

        private void VerificaBoletosAgrupados(BoletoDeCobranca boletoDeCobranca, List<BoletoDeCobrancaParcela> boletosParcelas)
        {
            // Parcel loading happens only for grouped boletos whose parcel list is still empty, so
            // parcels already attached are kept.
            if (boletoDeCobranca.ParcelasAgrupadas && boletoDeCobranca.Parcelas.IsEmpty())
            {
                // Takes every parcel from the supplied list whose BoletoId equals this boleto's
                // Codigo.
                boletoDeCobranca.Parcelas = boletosParcelas.Where(p => p.BoletoId == boletoDeCobranca.Codigo).ToList();
            }
        }

        public IContaCorrenteCobranca ObterContaCorrente(ContratoBancario contratoBancario, int modalidadeId,
            bool ehRemessa = false, string acaoDaRemessa = null, bool ehGeracao = false)
        {
            // The remessa flag is stored on the service before delegating, for use by later steps
            // in the same service instance.
            EhRemessa = ehRemessa;
            var contaCorrente = _servicoDeContaCorrente.ObterContaCorrente(contratoBancario, modalidadeId, ehRemessa,acaoDaRemessa,ehGeracao);
            return contaCorrente;
        }

        public void Atualizar(List<BoletoDeCobranca> boletoDeCobranca)
        {
            _todosOsBoletosDeCobranca.Atualizar(boletoDeCobranca);
        }
        
        public void ValidaDataDeVencimento(DateTime dataVencimento, ContratoBancario contratoBancario)
        {
            // The earliest allowed date is now plus the contract's minimum days. With 0, a due
            // date earlier than today throws and a due date of today passes.
            var dataAtual = DateTime.Now.AddDays(contratoBancario.DiasMinimoParaVencimento);

            // Only the limit's .Date is compared, so the time of day in the limit is ignored. A
            // negative minimum would allow past dates.
            if (dataVencimento < dataAtual.Date)
                throw new DataDeVencimentoNaoPermitidaException(
                    $"Data de vencimento [{dataVencimento:d}] é inferior a data de vencimento permitida no contrato [{dataAtual:d}]");
        }
        
        private bool ExisteBoletoNaoCancelado(EmpresaLocal empresaLocal, BoletoDeCobranca boletoDeCobranca) 
        {
            // A grouped boleto counts as existing if any of its parcels has a non-cancelled boleto
            // in the four-argument overload. A renegotiation boleto is never reported as existing.
            if (boletoDeCobranca.ParcelasAgrupadas)
            {
                if(boletoDeCobranca.BoletoRenegociacao) return false;
                return boletoDeCobranca.Parcelas.Any(c => ExisteBoletoNaoCancelado(empresaLocal, c.DocumentoId, c.Parcela, c.TipoDocumento));
            }

            // A non-grouped boleto is checked by its own document, parcel and document type, and
            // renegotiation boletos again give false.
            return boletoDeCobranca.BoletoRenegociacao==false && ExisteBoletoNaoCancelado(empresaLocal, boletoDeCobranca.DocumentoId, boletoDeCobranca.ParcelaId, boletoDeCobranca.TipoDeDocumento);
        }
        
        private void VerificaSeExisteParcelaParaOBoleto(BoletoDeCobranca boletoDeCobranca)
        {
            if (boletoDeCobranca.ParcelasAgrupadas && boletoDeCobranca.Parcelas.IsEmpty())
            {
                // Raised when a grouped boleto reaches this point with no parcels. The Fmt
                // placeholders show partner code, value with two decimals and boleto id.
                throw new Exception("O boleto é agrupado porém não tem parcelas vinculadas :" + " \nCliente [{0}] \nValor [{1:n2}]\nBoleto Id : [{2}]".Fmt(boletoDeCobranca.ParceiroCodigo, boletoDeCobranca.ValorDaParcela, boletoDeCobranca.Codigo));
            }
        }

        /// <summary>
        /// Aqui perguntamos qual a modalidade de desconto que foi configrada
        /// cado não esteja ativo deve retornar 0.0
        /// caso contrario depende da modalidade
        /// </summary>
        private decimal ObterPercentualDeDesconto(EmpresaLocal empresaLocal, ContratoBancario contrato, DocumentoOuParcela documentoOuParcela,
            ParcelaDoDocumentoDoSap parcela, decimal descontoDoBoleto)
        {
            // Manual launches and standalone boletos have no source document to read discount data
            // from.
            var tiposDeDocumentosDeBoletoDeCobrancaManual = new List<TipoDeDocumentoDeBoletoEnum>
            {
                TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual,
                TipoDeDocumentoDeBoletoEnum.BoletoAvulso
            };

            // This check comes before the manual-type exclusion, so a manual launch with "inform
            // at generation" mode still gets the discount passed in.
            if (EhDescontoNaGeracaoDoBoletoDeLcm(contrato, documentoOuParcela))
            {
                return descontoDoBoleto;
            }

            //caso seja manual ignora o desconto pq nao tem documento no sap
            if (!contrato.DescontoAtivadoParaBoleto || tiposDeDocumentosDeBoletoDeCobrancaManual.Contains(documentoOuParcela.TipoDeDocumentoEnum))
            {
                // Discount disabled, or any other manual type, gives zero.
                return 0.0m;
            }

            var modalidadeDeDesconto = contrato.ModalidadeDeDescontoEnum;
            // Modalities are tried in a fixed order and the first match returns. A modality that
            // matches none of them falls through to 0 at the end.
            if (EhDescontoAtivadoParaBoleto(contrato))
            {
                //Recebe via parametro no get
                if(modalidadeDeDesconto.EhInformarPercentualNaGeracaoDoBoleto()) return descontoDoBoleto;

                //No Contrato do cliente no campo percentual de desconto
                if (modalidadeDeDesconto.EhPercentualFixo()) return contrato.DescontoBoletoPercentual;

                //No cadastro do parceiro de negocios
                if (modalidadeDeDesconto.EhPercentualNoParceiro())
                {
                    // Reads the percentage from the partner record in the local company's
                    // database.
                    var parceiro = _todosOsParceiros.ObterPor(documentoOuParcela.ParceiroCodigo, empresaLocal.BancoDeDados);
                    return parceiro.PercentualDeDesconto;
                }

                //Na condição de pagamento do Documento
                if (modalidadeDeDesconto.EhPercentualNaCondicaoDePagamento())
                {
                    // Reads the percentage from the document's payment condition in the local
                    // company's database.
                    var condicao = _todasAsSboCondicaoDePagamento.ObterPor(documentoOuParcela.CondicaoDePagamentoCodigo, empresaLocal.BancoDeDados);
                    return condicao.PercentualDesconto;
                }

                //Cabeçalho do documento no campo de usuario
                if (modalidadeDeDesconto.EhPercentualCabecalhoDoDocumento())
                {
                    
                    var idDoDocumento = new IdDoDocumento
                    {
                        DocumentoId = documentoOuParcela.DocumentoId,
                        TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum
                    };
                    // Loads only the one user field named in the contract from the document
                    // header.
                    var documentoDoSapComCampoDeUsuario = _todosOsDocumentosDoSap.ObterComCampoDeUsuario(empresaLocal, idDoDocumento, new[] {contrato.DescontoBoletoCampoUsuario});
                    var val = documentoDoSapComCampoDeUsuario.CamposDeUsuario[contrato.DescontoBoletoCampoUsuario];
                    // A null or empty field value gives 0. Anything else goes through
                    // Convert.ToDecimal, e.g. "2.5" becomes 2.5 under a culture with a point as
                    // decimal separator.
                    return val != null && !string.IsNullOrEmpty(val.ToString()) ? Convert.ToDecimal(val) : 0.0m;
                }

                //Na parcela no campo de usuario
                if (modalidadeDeDesconto.EhPercentualNaParcelaDoDocumento())
                {
                    var idDoDocumento = new IdDoDocumento
                    {
                        DocumentoId = documentoOuParcela.DocumentoId,
                        TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum
                    };
                    // Reads the user field from this specific instalment, identified by
                    // InstlmntID.
                    var parcelaCam = _todasAsParcelasDosDocumentosDoSap.ObterComCampoDeUsuario(empresaLocal, idDoDocumento, parcela.InstlmntID, new[] {contrato.DescontoBoletoCampoUsuario});
                    // A null parcel result also gives a null value and so a zero discount.
                    var val = parcelaCam?.CamposDeUsuario[contrato.DescontoBoletoCampoUsuario];
                    return val != null && !string.IsNullOrEmpty(val.ToString()) ? Convert.ToDecimal(val) : 0.0m;
                }
            }
            
            return 0.0m;
        }

        private bool EhDescontoNaGeracaoDoBoletoDeLcm(ContratoBancario contrato, DocumentoOuParcela documentoOuParcela)
        {
            // True only when discount is enabled with a defined modality, that modality is "inform
            // at generation", and the document is a manual accounting launch.
            return EhDescontoAtivadoParaBoleto(contrato) &&
                   contrato.ModalidadeDeDescontoEnum.EhInformarPercentualNaGeracaoDoBoleto() &&
                   documentoOuParcela.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual;
        }

        private bool EhDescontoAtivadoParaBoleto(ContratoBancario contrato)
        {
            // Enabled means the contract flag is on and the modality is not NaoDefinido.
            return contrato.DescontoAtivadoParaBoleto &&
                   !contrato.ModalidadeDeDescontoEnum.EhNaoDefinido();
        }

        /// <summary>
        /// Verifica se o atraso for superior a zero deve ser calculado os juros e a multa
        /// Caso contrário deve apenas retornar false sem alterar o valor do boleto
        /// </summary>
        private bool DefinirJurosEMultaSeExistir(EmpresaLocal empresaLocal, BoletoDeCobranca boleto, ContratoBancario contrato,
            DocumentoOuParcela documentoOuParcela, ParcelaDoDocumentoDoSap parcela, decimal jurosDoBoleto, decimal multaDoBoleto, DateTime dataDeVencimento)
        {
            // With interest disabled the boleto keeps its value and due date.
            if (!contrato.JurosBoletoAtivado) return false;

            var novaDataDeVencimento = ObterNovaDataDeVencimento(empresaLocal, contrato, documentoOuParcela, parcela, dataDeVencimento);

            //Verifica se o atraso for superior a zero deve ser calculado os juros e multa
            //Caso contrário deve apenas retornar false sem alterar o valor do boleto
            var atrasoEmDias = ObterDiasDeAtraso(novaDataDeVencimento, parcela);
            // No delay, or a negative one, leaves the boleto unchanged and returns false.
            if (atrasoEmDias <= 0) return false;

            // The tuple comes back as (fine, interest). Keep that order when changing
            // ObterPercentualDeJurosEMulta.
            var (multaParaCalculo, jurosParaCalculo) = ObterPercentualDeJurosEMulta(empresaLocal,contrato, documentoOuParcela, parcela, multaDoBoleto, jurosDoBoleto);

            // The fine is a one-time percentage of the document value. The interest is a daily
            // percentage times the days late, rounded after multiplying.
            var valorMulta = Math.Round(ObterValorPeloPercentual(boleto.ValorDocumento, multaParaCalculo), 2);
            var valorJuros = Math.Round(ObterValorPeloPercentual(boleto.ValorDocumento, jurosParaCalculo) * atrasoEmDias, 2);
            // Example: value 1000, fine 2, interest 0.033 and 10 days late give a fine of 20.00
            // and interest of 0.33 × 10 = 3.30, so the new value is 1023.30. Running this again on
            // the same boleto would add the charges again.
            boleto.ValorDocumento += valorMulta + valorJuros;
            boleto.JurosPorAtraso = valorJuros;
            boleto.MultaPorAtraso = valorMulta;
            // The due date is only moved once charges have been applied.
            AtualizaNovaDataDeVencimento(empresaLocal, boleto, contrato, documentoOuParcela, parcela, dataDeVencimento);

            return true;
        }

        private void AtualizaNovaDataDeVencimento(EmpresaLocal empresaLocal, BoletoDeCobranca boleto, ContratoBancario contrato,
            DocumentoOuParcela documentoOuParcela, ParcelaDoDocumentoDoSap parcela, DateTime dataDeVencimento)
        {
            // Standalone boletos have no source instalment, so the parcel user-field mode is
            // skipped for them.
            var geracaoManual = documentoOuParcela.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.BoletoAvulso;

            var modoOrigemVencimentoEnum = contrato.ModoOrigemVencimentoEnum;

            if (modoOrigemVencimentoEnum.EhDataDaGeradaoDoBoleto())
            {
                // The due date becomes the server's current date and time.
                boleto.DataVencimento = _dataDoServidor.DataAgora();
            }
            else if (modoOrigemVencimentoEnum.EhCampoDeUsuarioDaParcela() && !geracaoManual)
            {

                var idDoDocumento = new IdDoDocumento
                {
                    DocumentoId = documentoOuParcela.DocumentoId,
                    TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum
                };
                // The date is read from the instalment user field whose name is held in
                // NomeCampoJurosParcela.
                var parcelaCom = _todasAsParcelasDosDocumentosDoSap.ObterComCampoDeUsuario(empresaLocal, idDoDocumento, parcela.InstlmntID, new[] {contrato.NomeCampoJurosParcela});
                var jurosPorAtraso = parcelaCom.CamposDeUsuario[contrato.NomeCampoJurosParcela];
                // A null field keeps the existing due date. A non-null value is cast straight to
                // DateTime.
                if (jurosPorAtraso != null)
                    boleto.DataVencimento = (DateTime)jurosPorAtraso;
            }
            else if (modoOrigemVencimentoEnum.DecidirNaGeracaoDoBoleto())
            {
                // The date passed in by the caller is used as is. Any other mode leaves
                // DataVencimento unchanged.
                boleto.DataVencimento = dataDeVencimento;
            }
        }

        /// <summary>
        /// Returns the given percent of the value, e.g. 1000 at 2 gives 20.
        /// </summary>
        private decimal ObterValorPeloPercentual(decimal valor, decimal percentual)
            => (valor * percentual) / 100m;
    }
}
