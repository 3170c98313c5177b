/*
 * Builds the record list for a bank collection remittance file and provides the FileHelpers
 * MultiRecordEngine that writes it. The list holds one file header and one batch header. Each
 * collection document then adds a P and a Q segment, plus optional R, S3, Y3 and Y52 segments when
 * the remittance action is title entry. A batch trailer and a file trailer close the list. Three
 * instance counters are shared by the builders: the segment sequence, the batch number and the
 * batch record count. Every record inside the batch increments the count, so the trailers must be
 * built last, from the finished list and counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240Febraban
{
    public class RemessaBancoAsaCob240 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Remittance action for title entry. Only this action adds the optional segments after P
        /// and Q. The batch header also reuses it as its service type.
        /// </summary>
        private const string AcaoRemessaEntradaTitulo = "01";
        private const int ValorUm = 1;
        private const int ValorDois = 2;
        
        /// <summary>
        /// Running sequence stamped on each segment as SequencialRegistroLote. It starts at zero
        /// with the instance, and headers and trailers do not consume it.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        /// <summary>
        /// Batch counter, pre-incremented by ObterLoteDeServico, so the first batch is numbered 1.
        /// </summary>
        private int LoteDeRegistro { get; set; }
        /// <summary>
        /// Counts every record in the batch, including the batch header, each segment and the batch
        /// trailer itself. The batch trailer reports it.
        /// </summary>
        private int TotalRegistroLote { get; set; }

        public RemessaBancoAsaCob240()
        {
            // Layout object that the base generator uses together with the engine and record list
            // below.
            this.LayoutBancario = new BancoAsaCob240Layout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Declares every record type the engine may write. Each object returned by
            // CrieListaDeRegistros must be one of these types.
            return new MultiRecordEngine(
                typeof(BancoAsaCob240Header),
                typeof(BancoAsaCob240HeaderLote),
                typeof(BancoAsaCob240SegmentoP),
                typeof(BancoAsaCob240SegmentoQ),
                typeof(BancoAsaCob240SegmentoR),
                typeof(BancoAsaCob240SegmentoS3),
                typeof(BancoAsaCob240SegmentoY1),
                typeof(BancoAsaCob240SegmentoY3),
                typeof(BancoAsaCob240SegmentoY52),
                typeof(BancoAsaCob240SegmentoY53),
                typeof(BancoAsaCob240TrailerLote),
                typeof(BancoAsaCob240Trailer));
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            // The order matters. The trailers read counters and scan the list built by the header
            // and batch steps, so they must be added last.
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);
            
            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            BancoAsaCob240Header header = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(header);
        }

        /// <summary>
        /// Emits one batch. Its LoteDeServico string is passed to every segment so each record
        /// carries the same batch number.
        /// </summary>
        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            BancoAsaCob240HeaderLote headerLote = ObterHeaderLote();
            listaDeRegistros.Add(headerLote);
            
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                // P is requested before Q, so for each document P gets the lower sequence number.
                // With one document and action "01", the sequences run P=1, Q=2, then R, S3, Y3
                // and Y52 in turn as each one is produced.
                BancoAsaCob240SegmentoP segmentoP = ObterSegmentoP(documento, headerLote.LoteDeServico);
                segmentoP.LoteDeServico = headerLote.LoteDeServico;
                listaDeRegistros.Add(segmentoP);
                
                BancoAsaCob240SegmentoQ segmentoQ = ObterSegmentoQ(documento, headerLote.LoteDeServico);
                segmentoQ.LoteDeServico = headerLote.LoteDeServico;
                listaDeRegistros.Add(segmentoQ);

                // For any other remittance action, only P and Q are written for the document.
                if (ContaCorrenteCobranca.AcaoRemessa != AcaoRemessaEntradaTitulo) continue;
                
                BancoAsaCob240SegmentoR segmentoR = ObterSegmentoR(documento, headerLote.LoteDeServico);
                // Each optional builder returns null when it has nothing to send. It increments
                // the counters only when it does produce a record, so the batch count stays equal
                // to what is added.
                if (segmentoR != null)
                {
                    listaDeRegistros.Add(segmentoR);
                }
                
                BancoAsaCob240SegmentoS3 segmentoS3 = ObterSegmentoS3(documento, headerLote.LoteDeServico);
                if (segmentoS3 != null)
                {
                    listaDeRegistros.Add(segmentoS3);
                }
                
                BancoAsaCob240SegmentoY3 segmentoY3 = ObterSegmentoY3(documento, headerLote.LoteDeServico);
                if (segmentoY3 != null)
                {
                    listaDeRegistros.Add(segmentoY3);
                }

                BancoAsaCob240SegmentoY52 segmentoY52 = ObterSegmentoY52(documento, headerLote.LoteDeServico);
                if (segmentoY52 != null)
                {
                    listaDeRegistros.Add(segmentoY52);
                }
                
            }
        }

        /// <summary>
        /// Builds the message segment. It starts from Multa, Juros, Protesto and Outras messages
        /// that are marked for the remittance, then merges in the demonstrative text. The first six
        /// resulting messages go into fields Mensagem5 to Mensagem10.
        /// </summary>
        private BancoAsaCob240SegmentoS3 ObterSegmentoS3(DocumentoCobranca documento, string loteServico)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Juros,
                TipoMensagemEnum.Protesto,
                TipoMensagemEnum.Outras
            };
            
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagens = documento.Mensagens
                .Where(x => tiposDeMensagens.Contains(x.TipoEnum) 
                            && destinoMensagenm.Contains(x.DestinoEnum))
                .ToList();

            // With no qualifying message, no S3 is produced. The demonstrative text alone does not
            // cause one, because this check runs before that text is read.
            if (mensagens.Count() == 0) return null;

            // The batch count and sequence are consumed only after the null check. This keeps the
            // count equal to the segments actually added.
            TotalRegistroLote++;
            var segmentoS3 = new BancoAsaCob240SegmentoS3
            {
                Banco = ContaCorrenteCobranca.Banco,
                LoteDeServico = loteServico,
                CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                TipoImpressao = "3"
            };

            if (!string.IsNullOrEmpty(documento.Demonstrativo.Trim()))
            {
                // Newlines are turned into '|' before splitting, so both line breaks and pipes
                // separate entries. For example, "A|B\nC" yields three entries.
                var listaDemonstrativo = documento.Demonstrativo.Replace("\n", "|").Split('|');
                for (int i = 0; i < listaDemonstrativo.Length; i++)
                {
                    var mensagem = listaDemonstrativo[i].Trim().EmMaiusculo();
                    if(string.IsNullOrEmpty(mensagem))  continue;

                    // Any leftover carriage returns are stripped after splitting. This handles
                    // "\r\n" text, where only the "\n" was converted.
                    mensagem = mensagem.Replace("\r", "").Replace("\n", "");
                    // A demonstrative line is skipped when some message description already
                    // contains it. Both sides are uppercased first, so the match ignores case.
                    var existe = mensagens.FirstOrDefault(x=> x.Descricao.EmMaiusculo().Contains(mensagem));
                    if (existe == null)
                    {
                        mensagens.Add(new Mensagem
                        {
                            Descricao = mensagem,
                            DestinoEnum = DestinoMensagenEnum.BoletoERemessa,
                            TipoEnum = TipoMensagemEnum.Outras
                        });
                    }
                }
            }

            for (var i = 0; i < mensagens.Count; i++)
            {
                // Only indexes 0 to 5 are used, so at most six messages are written. Any extra
                // message is dropped.
                if (i > 5) continue;
                var mensagemStr = mensagens[i].Descricao.RemoverAcentos().EmMaiusculo().RemoverTagHtml();
                
                mensagemStr = AjustarMensagemJurosOuMulta(mensagemStr);

                // Message i lands in field Mensagem(i+5). Index 0 goes to Mensagem5 and index 5
                // goes to Mensagem10. This is resolved by reflection on public fields, and a
                // missing field is silently skipped.
                string nomePropriedade = $"Mensagem{i + 5}";
                FieldInfo? propriedade = segmentoS3.GetType().GetField(nomePropriedade);
                propriedade?.SetValue(segmentoS3, mensagemStr);
            }

            return segmentoS3;
        }

        /// <summary>
        /// Shortens common interest and fine wording through an ordered chain of replacements. For
        /// example, "COBRAR JUROS DE R$ 1,00 AO DIA" becomes "COBR. JUROS R$1,00 DIA". The
        /// double-space pass is a single pass, so three spaces become two.
        /// </summary>
        private string AjustarMensagemJurosOuMulta(string mensagemStr)
        {
            var novaMensagem = mensagemStr
                .Replace("COBRAR", "COBR.")
                .Replace("JUROS DE", "JUROS")
                .Replace("MULTA DE", "MULTA")
                .Replace("VENCIMENTO", "VENCTO")
                .Replace("R$ ", "R$")
                .Replace("  ", " ")
                .Replace("AO MES", "MES")
                .Replace("AO DIA", "DIA");
            return novaMensagem;
        }

        /// <summary>
        /// Sends up to two invoices. Only the invoices with Ordem 1 and Ordem 2 are used, for slots
        /// 1 and 2. Invoices with any other Ordem are ignored.
        /// </summary>
        private BancoAsaCob240SegmentoY52 ObterSegmentoY52(DocumentoCobranca documento, string loteServico)
        {
            // Returns null when the document has no invoices. When at least one invoice exists,
            // the segment is emitted and counted, even if neither slot ends up filled.
            if (!documento.NotasFiscais.Any()) return null;

            TotalRegistroLote++;
            var nota1 = documento.NotasFiscais
                .FirstOrDefault(n => n.Ordem == ValorUm);
            var nota2 = documento.NotasFiscais
                .FirstOrDefault(n => n.Ordem == ValorDois);
            
            var segmentoY52 = new BancoAsaCob240SegmentoY52
            {
                Banco = ContaCorrenteCobranca.Banco,
                LoteDeServico = loteServico,
                CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                CodigoRegistroOpcional = "52",
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>()                
            };
            
            // A slot is filled only when that invoice has a non-empty number. Its date is written
            // as ddMMyyyy.
            if (!string.IsNullOrEmpty(nota1?.Numero))
            {
                segmentoY52.NotaFiscal1 = nota1.Numero;
                segmentoY52.DataNotaFiscal1 = nota1.DataEmissao.ToString("ddMMyyyy");
                segmentoY52.ChaveNotaFiscal1 = nota1.Chave;
            }

            if (string.IsNullOrEmpty(nota2?.Numero)) return segmentoY52;
            
            segmentoY52.NotaFiscal2 = nota2.Numero;
            segmentoY52.DataNotaFiscal2 = nota2.DataEmissao.ToString("ddMMyyyy");
            segmentoY52.ChaveNotaFiscal2 = nota2.Chave;

            return segmentoY52;
        }

        /// <summary>
        /// The e-mail segment requires both the document's send-by-e-mail flag and a non-empty
        /// payer e-mail. Failing either check returns null with no counter change.
        /// </summary>
        private BancoAsaCob240SegmentoY3 ObterSegmentoY3(DocumentoCobranca documento, string loteServico)
        {
            if (!documento.BancoEnviaBoletoPorEmail) return null;
            if (string.IsNullOrEmpty(documento.Sacado.EnderecoDeEmail)) return null;
            
            TotalRegistroLote++;            
            var segmentoY3 = new BancoAsaCob240SegmentoY3
            {
                Banco = ContaCorrenteCobranca.Banco,
                LoteDeServico = loteServico,
                CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                CodigoRegistroOpcional = "03",
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                Email = documento.Sacado.EnderecoDeEmail
            };
            
            return segmentoY3;
        }

        /// <summary>
        /// Carries discounts 2 and 3 and the fine. Discount 1 is written in segment P by
        /// PreencherDesconto1, which is why only Codigo greater than 1 is taken here.
        /// </summary>
        private BancoAsaCob240SegmentoR? ObterSegmentoR(DocumentoCobranca documento, string loteServico)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Desconto
            };
            
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

             var mensagens = documento.Mensagens
                .Where(x => tiposDeMensagens.Contains(x.TipoEnum) 
                            && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            // Returns null when no Multa or Desconto message is marked for the remittance.
            if (mensagens.Count() == 0) return null;
            
            var descontos2E3 = mensagens
                .Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && x.Codigo > 1)
                .OrderBy(x => x.Codigo)
                .ToList();

            var multa = mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Multa);
            
            // Also returns null when there is no second or third discount and the fine's value is
            // zero.
            if (!descontos2E3.Any() && multa?.Valor == 0) return null;
            
            TotalRegistroLote++;

            var registroR = new BancoAsaCob240SegmentoR
            {
                Banco = ContaCorrenteCobranca.Banco,
                LoteDeServico = loteServico,
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                AcaoRemessa = ContaCorrenteCobranca.AcaoRemessa,
            };
            
            // Discount codes 2 and 3 go to their own slots. If several messages share a code, the
            // first one in Codigo order is taken.
            var desconto2 = descontos2E3.FirstOrDefault(x => x.Codigo == ValorDois);
            if (desconto2?.Codigo > 0)
            {
                registroR.ValorDesconto2 = desconto2.Valor;
                registroR.DataDesconto2 = desconto2.Data.ToString("ddMMyyyy");
            }
            
            var desconto3 = descontos2E3.FirstOrDefault(x => x.Codigo == 3);
            if (desconto3?.Codigo > 0)
            {
                registroR.ValorDesconto3 = desconto3.Valor;
                registroR.DataDesconto3 = desconto3.Data.ToString("ddMMyyyy");
            }

            // The fine fields are filled only when the fine's Valor is positive. Otherwise the
            // segment carries discounts only.
            if (!(multa?.Valor > 0)) return registroR;
            
            registroR.CodigoMulta = multa!.CodigoInstrucao;
            registroR.DataMulta = multa.Data.ToString("ddMMyyyy");
            // When the instruction code equals the Percentual enum value as a string, the
            // percentage is sent. Otherwise the money value is sent.
            var valorMulta = multa.CodigoInstrucao == ((int) TipoMultaEnum.Percentual).ToString() ?
                    multa.Percentual : multa.Valor;
            // The amount is formatted with N2, passed through RemovaSimbolos, and left-padded with
            // zeros to 15 characters.
            registroR.ValorMulta = valorMulta.ToString("N2").RemovaSimbolos().PadLeft(15, '0');
            
            return registroR;
        }

        /// <summary>
        /// Builds the single batch header and consumes the next batch number, so the first call
        /// yields "1". The header itself adds one to the batch record count.
        /// </summary>
        private BancoAsaCob240HeaderLote ObterHeaderLote()
        {
            BancoAsaCob240HeaderLote result;

            BancoAsaCob240HeaderLote registro = new BancoAsaCob240HeaderLote
            {
                Banco = ContaCorrenteCobranca.Banco,
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                AgenciaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                DataGeracao = DateTime.Now.Date,
                LayoutLote = "030",
                TipoOperacao = "R",
                TipoServico = AcaoRemessaEntradaTitulo,
                LoteDeServico = ObterLoteDeServico().ToString(),
                NomeDaEmpresa =
                    ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                NumeroRemessa = ContaCorrenteCobranca.NumeroRemessa.To<string>()
            };
            result = registro;
            TotalRegistroLote++;

            // A portfolio code containing "C" switches the batch layout to "045" and adds the
            // agreement code. Any other code keeps "030".
            if (!ContaCorrenteCobranca.Carteira.Codigo.Contains("C")) return result;
            result.LayoutLote = "045";
            result.CodigoConvenio = ContaCorrenteCobranca.CodigoConvenio?.RemovaSimbolos().RemovaEspacos();

            return result;
        }

        /// <summary>
        /// Builds the mandatory title segment. Before returning, it fills discount 1, interest and
        /// protest from the document's messages.
        /// </summary>
        private BancoAsaCob240SegmentoP ObterSegmentoP(DocumentoCobranca documento, string codigoDoLote)
        {
            TotalRegistroLote++;
            
            // The nominal value is the full document value; the rebate is sent only in its own
            // field, and the batch trailer totals this nominal value.
            decimal valorNominal = documento.ValorDocumento;
            var registro = new BancoAsaCob240SegmentoP()
            {
                NossoNumeroComDigito = documento.NossoNumero.RemoverAcentos().RemovaSimbolos(),
                Banco = "594",
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-').First(),
                AgenciaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-').First(),
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                AgenciaContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgenciaEConta.RemovaSimbolos(),
                NumeroDaCarteira = ContaCorrenteCobranca.Carteira.Codigo,
                DataVencimento = documento.DataVencimento.To<DateTime>(),
                Aceito = documento.Aceito,
                AcaoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                NumeroDocumento = documento.NumeroDocumento,
                SeuNumero = documento.NumeroControle,
                DataEmissao = documento.DataDocumento.To<DateTime>(),
                ValorDoTitulo = valorNominal.ArredondaPara2Decimal(),
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                EspecieTitulo = documento.TipoDocumento,
                LoteDeServico = codigoDoLote,
                ValorAbatimento = documento.ValorAbatimento
            }; 
            
            PreencherDesconto1(documento, registro);
            PreencherJuros(documento, registro);
            PreencherProtesto(documento, registro);

            // When CendenteDifBoleto is set, the document's own agency is also sent as the
            // collecting agency.
            if (!documento.CendenteDifBoleto) return registro;
            
            registro.AgenciaCobranca = documento.AgenciaCedente.RemovaSimbolos();

            return registro;
        }

        /// <summary>
        /// Besides discount 1, this also writes the write-off or return code and its days, but only
        /// when CodigoBaixaDevolucao is greater than zero.
        /// </summary>
        private static void PreencherDesconto1(DocumentoCobranca documento, BancoAsaCob240SegmentoP segmentoP)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            if (documento.CodigoBaixaDevolucao > 0)
            {
                segmentoP.CodigoBaixaDevolucao = documento.CodigoBaixaDevolucao.ToString();
                segmentoP.DiasParaBaixaDevolucao = documento.DiasParaBaixaDevolucao.ToString();
            }
            
            // Only the first discount with Codigo 1 marked for the remittance is used here. Codes
            // 2 and 3 belong to segment R.
            var desconto = documento.Mensagens
                .FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Desconto && 
                                     destinoMensagenm.Contains(d.DestinoEnum) && d.Codigo == 1);

            if (desconto == null) 
                return;
                
            segmentoP.DataDesconto1 = desconto.Data.ToString("ddMMyyyy");
            segmentoP.ValorDesconto1 = desconto.Valor;
        }
        
        /// <summary>
        /// Uses the first interest message marked for the remittance. Its Valor goes to JurosDia,
        /// with its date written as ddMMyyyy. With no such message, the interest fields stay unset.
        /// </summary>
        private static void PreencherJuros(DocumentoCobranca documento, BancoAsaCob240SegmentoP segmentoP)
        {
            var juros = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Juros
                                                                && (d.DestinoEnum == DestinoMensagenEnum.Remessa
                                                                    || d.DestinoEnum == DestinoMensagenEnum.BoletoERemessa));

            if (juros == null) 
                return;
                
            segmentoP.DataJuros = juros.Data.ToString("ddMMyyyy");
            segmentoP.JurosDia = juros.Valor;
        }
        
        /// <summary>
        /// Writes the protest instruction, with the document's negativation choice taking
        /// precedence over any protest message.
        /// </summary>
        private static void PreencherProtesto(DocumentoCobranca documento, BancoAsaCob240SegmentoP segmentoP)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var protesto = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Protesto &&
                                                                        destinoMensagenm.Contains(d.DestinoEnum));

            // In negativation mode, code "7" and the document's DiasProtesto are sent, and any
            // protest message is ignored.
            if (documento.ProtestoNegativacao == TipoProtestoNegativacaoEnum.Negativar)
            {
                segmentoP.CodigoProtesto = "7";
                segmentoP.DiasProtesto = documento.DiasProtesto.To<string>();
            }
            else
            {
                // Without negativation and without a protest message, the protest fields stay
                // unset.
                if (protesto == null)
                    return;
                
                segmentoP.CodigoProtesto = protesto.CodigoInstrucao;
                segmentoP.DiasProtesto = protesto.DiasAplicar.To<string>();
            }
        }

        /// <summary>
        /// Builds the payer segment, plus the guarantor fields when the document has a guarantor.
        /// </summary>
        private BancoAsaCob240SegmentoQ ObterSegmentoQ(DocumentoCobranca documento, string codigoDoLote)
        {
            TotalRegistroLote++;
            
            var registroQ = new BancoAsaCob240SegmentoQ
            {
                Banco = "594",
                TipoInscricaoSacado = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                InscricaoSacado = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomeDoSacado = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoDoSacado = ObterEnderecoCompletoSacado(documento),
                BairroSacado = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CepSacado = documento.Sacado.Cep.RemovaSimbolos(),
                CidadeSacado = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                UfSacado = documento.Sacado.Uf.EmMaiusculo(),
                AcaoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                TipoInscricaoSacador = ObterTipoDeInscricaoSacador(documento),
                InscricaoSacador = documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos(),
                NomeDoSacador = documento.SacadorAvalista.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };
            
            // The sequence is taken after construction but still before the caller adds Q. This
            // keeps Q numbered right after P.
            registroQ.SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>();
            registroQ.LoteDeServico = codigoDoLote;

            return registroQ;
        }

        /// <summary>
        /// Joins the address type, street, number and complement with fixed separators. For
        /// example, "RUA", "A", "10" and a null complement give "RUA A, 10 -" after trimming. Null
        /// parts become empty strings, but their separators remain.
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var enderecoCompleto = new[]
            {
                documento.Sacado.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ", ",
                documento.Sacado.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " - ",
                documento.Sacado.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };

            var enderecoEditado = string.Concat(enderecoCompleto).Trim();
            enderecoEditado = enderecoEditado.TrimStart(); 
            
            return enderecoEditado;
        }

        private string ObterTipoDeInscricaoSacador(DocumentoCobranca documento)
        {
            // A guarantor without a document number gets an empty type. Otherwise the type goes
            // through the same mapping as the payer's.
            return string.IsNullOrEmpty(documento.SacadorAvalista?.CnpjCpf?.Trim())
                ? ""
                : ObterTipoDeInscricao(documento.SacadorAvalista.TipoDeInscricao);
        }

        private int ObterLoteDeServico()
        {
            return ++LoteDeRegistro;
        }

        /// <summary>
        /// The batch trailer must be appended before the file trailer is built, because the file
        /// trailer's record count includes it.
        /// </summary>
        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            BancoAsaCob240TrailerLote tralierDoLote = ObterTrailerDoLote(listaDeRegistros);
            listaDeRegistros.Add(tralierDoLote);

            BancoAsaCob240Trailer tralierDoArquivo = ObterTrailer(listaDeRegistros);
            listaDeRegistros.Add(tralierDoArquivo);
        }

        private BancoAsaCob240Trailer ObterTrailer(List<object> listaDeRegistros)
        {
            // Counts the batch headers already in the list. That count is 1 with the single batch
            // built above.
            int lotesAbertos = listaDeRegistros
                .Where(x => x.GetType() == typeof(BancoAsaCob240HeaderLote))
                .Cast<BancoAsaCob240HeaderLote>().Count();

            var trailer = new BancoAsaCob240Trailer
            {
                Banco = "594",
                QuantidadeLote = lotesAbertos.To<string>(),
                QuantidadeRegistro = (listaDeRegistros.Count() + 1).To<string>()
            };
            return trailer;

        }

        private BancoAsaCob240TrailerLote ObterTrailerDoLote(List<object> listaDeRegistros)
        {
            // Counts the batch trailer itself before reporting. With one document that has P, Q
            // and R, the count is 1 + 3 + 1 = 5.
            TotalRegistroLote++;
            var headerDoLote = (BancoAsaCob240HeaderLote) listaDeRegistros.FirstOrDefault(x => x.GetType() == typeof(BancoAsaCob240HeaderLote));
            // Each P segment is one title, so the number of P segments is the title count.
            var qtdeSegmentoP = listaDeRegistros.Where(x => x.GetType() == typeof(BancoAsaCob240SegmentoP)).Count();
            
            IEnumerable<BancoAsaCob240SegmentoP> segmentosP = listaDeRegistros
                .Where(x => x.GetType() == typeof(BancoAsaCob240SegmentoP))
                .Cast<BancoAsaCob240SegmentoP>();

            // The total is the sum of the nominal slip values from segment P, across all slips.
            var somaDosSegmentoP = segmentosP.Sum(x=> x.ValorDoTitulo);
            
            var tral = new BancoAsaCob240TrailerLote
            {
                Banco = "594",
                LoteDeServico = headerDoLote?.LoteDeServico,
                QuantidadeRegistroLote = TotalRegistroLote.ToString(),
                QuantidadeTituloCobrancaSimples = qtdeSegmentoP.ToString(),
                ValorTituloCobrancaSimples = somaDosSegmentoP
            };
            
            return tral;
        }

        private BancoAsaCob240Header ObterRegistroHeaderArquivo()
        {
            // The company name comes from a custom field on the first document only, matched by
            // name after uppercasing both sides. When that field is absent or has no value, the
            // cedente's name is used instead.
            var meuCampo = ContaCorrenteCobranca.DocumentosCobranca
                .FirstOrDefault()?.MeusCampos
                .FirstOrDefault(x => x.Nome?.EmMaiusculo() ==
                                     ContaCorrenteCobranca.CampoNomeCedenteRemessa.EmMaiusculo())
                ?.Valor?.ToString().EmMaiusculo().RemoverAcentos().RemovaSimbolos();

            meuCampo = meuCampo ??
                       ContaCorrenteCobranca.Cedente.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();

            // The file header uses no sequence number and does not touch the batch count.
            var header = new BancoAsaCob240Header
            {
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                Banco = "594",
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-').First(),
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-').First(),
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                CodigoRemessaRetorno = EnumTipoDeArquivo.Remessa.To<int>(),
                DataGeracao = DateTime.Today,
                HoraGeracao = DateTime.Now.ToString("HHmmss"),
                NomeDaEmpresa = meuCampo,
                NomeDoBanco = "ASA SOCIEDADE DE CRÉDITO DIRETO S.A.",
                SequencialArquivo = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                LayoutArquivo = "040"
            };

            return header;
        }

        /// <summary>
        /// Pre-increments the shared sequence, so the first segment gets 1 and numbering continues
        /// across every document in the batch.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            return ++SequencialRegistroArquivo;
        }

        /// <summary>
        /// Maps the inscription type to its code: Cnpj is "2", Cpf is "1", Outros is "9", and any
        /// other value is "0".
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
                case EnumTipoDeInscricaoGenerico.Outros:
                    return "9";
                default:
                    return "0";
            }
        }
    }
}
