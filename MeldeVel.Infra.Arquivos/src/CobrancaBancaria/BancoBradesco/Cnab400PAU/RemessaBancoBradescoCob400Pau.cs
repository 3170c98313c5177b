/*
 * Builds a fixed-width CNAB 400 collection remittance file from the current collection account and
 * its documents. The list of records is one header, then for each document a first detail record
 * and an optional second detail record of messages, then a trailer. The list is handed to a
 * FileHelpers MultiRecordEngine through the base class overrides. Each record takes its sequence
 * number from a shared counter at the moment it is created, so the order in which records are
 * built is the order they are numbered.
 */
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400PAU.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400PAU
{
    public class RemessaBancoBradescoCob400Pau : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// Running record counter for the file. Nothing in this class resets it, so building a
        /// second file with the same instance continues the numbering.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400Pau()
        {
            LayoutBancario = new BancoBradescoCob400LayoutPau();
        }

        /// <summary>
        /// Every object added by CrieListaDeRegistros must be one of these four record types, or
        /// the engine cannot write it.
        /// </summary>
        protected override FileHelpers.MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new(
            typeof(BancoBradescoCob400HeaderPau), typeof(BancoBradescoCob400Detalhe1Pau),
            typeof(BancoBradescoCob400Detalhe2Pau), typeof(BancoBradescoCob400TrailerPau));

        /// <summary>
        /// Header, details and trailer are built in file order because each one takes the next
        /// sequence number when it is created. With two documents that both have messages, the
        /// header is 1, the details are 2 to 5 and the trailer is 6.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);
            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var header = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(header);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // The first detail is always built before the second for the same document, so a
            // document's records get consecutive numbers.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);
                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);
            }
        }

        private BancoBradescoCob400Detalhe2Pau ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto
            };

            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa
            };

            // Takes fine, interest and protest messages meant for the remittance, but only those
            // flagged GerarMensagem, sorted by Ordem. The "other" messages on the next line skip
            // the GerarMensagem check.
            var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum)
                                                           && destinoMensagenm.Contains(x.DestinoEnum)
                                                           && x.GerarMensagem)
                .OrderBy(x => x.Ordem).ToList();

            var outrasMensagens = documento.Mensagens.Where(x =>
                x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum)).OrderBy(x => x.Ordem).ToList();

            // Returning before the sequence number is taken means a document without messages
            // leaves no gap in the numbering.
            if (!mensagens.Any() && !outrasMensagens.Any()) return null;

            var registroDetalhe2 = new BancoBradescoCob400Detalhe2Pau
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            // When the bank issues the slip, the invoice and installment text is removed and a
            // line from the Demonstrativo is put at the head of the other messages.
            if (documento.BancoEmiteBoleto)
            {
                PreencherOutrasMensagensComDemonstrativo(documento, ref outrasMensagens);
            }

            // Fine, interest and protest messages always come before the other messages, whatever
            // their Ordem values.
            var listaMensagens = new List<IMensagem>();
            listaMensagens.AddRange(mensagens);
            listaMensagens.AddRange(outrasMensagens);

            // Only the first six messages are written, to fields Mensagem1 to Mensagem6. If there
            // are eight messages, the loop stops when i reaches 6.
            for (var i = 0; i < listaMensagens.Count; i++)
            {
                if (i > 5) break;
                var registro = $"Mensagem{i + 1}";
                // GetField looks up a field, not a property. If no public field has that name, the
                // null-conditional call skips the message without an error.
                var propriedade = registroDetalhe2.GetType().GetField(registro);
                propriedade?.SetValue(registroDetalhe2, listaMensagens[i].Descricao.Replace("\r\n", "").EmMaiusculo()
                    .RemoverTagHtml());
            }

            registroDetalhe2.Agencia = ObterAgencia(documento);
            registroDetalhe2.ContaCorrente = ObterContaCorrente(documento);
            return registroDetalhe2;
        }

        /// <summary>
        /// The list is passed by ref because the filter builds a new list and the caller must see
        /// the replacement.
        /// </summary>
        private static void PreencherOutrasMensagensComDemonstrativo(DocumentoCobranca documento, ref List<IMensagem> outrasMensagens)
        {
            // The filter compares against the uppercased literal, and Contains is case-sensitive,
            // so only descriptions that hold the text in capitals are dropped.
            outrasMensagens = outrasMensagens.Where(x => !x.Descricao.Contains("Numero(s) da(s) Nota(s) e Parcela".EmMaiusculo()))
                .ToList();
            if (string.IsNullOrEmpty(documento.Demonstrativo))
                return;

            // Line breaks become '#' so that the text can be split into lines. A literal '#' in
            // the text also starts a new line.
            var demonstrativos = documento.Demonstrativo.Replace("\r\n", "#")
                .RemoverTagHtml().EmMaiusculo()
                .Split('#');
            var demonstrativo1 = string.Empty;
            if ((demonstrativos).Length > 0)
            {
                demonstrativo1 = demonstrativos[0];
            }

            // Only the second line is tried when the first is blank. "\r\nTEXTO" gives ["",
            // "TEXTO"] and yields "TEXTO". If the first two lines are both blank, nothing is
            // inserted.
            if (string.IsNullOrEmpty(demonstrativo1) && demonstrativos.Length > 1)
            {
                demonstrativo1 = demonstrativos[1];
            }

            if (string.IsNullOrEmpty(demonstrativo1))
                return;

            outrasMensagens.Insert(0, new Mensagem { Descricao = demonstrativo1 });
        }

        /// <summary>
        /// Builds the main detail record. The Preencher steps below then overwrite some of the
        /// fields set here: discount date and value from discount messages, daily interest from an
        /// interest message, and default instruction codes.
        /// </summary>
        private BancoBradescoCob400Detalhe1Pau ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1Pau
            {
                Agencia = ObterAgencia(documento)
                ,
                ContaCorrente = ObterContaCorrente(documento)
                ,
                Aceite = documento.Aceito
                ,
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa
                ,
                Instrucao1 = documento.CodigoInstrucao1
                ,
                Instrucao2 = documento.CodigoInstrucao2
                ,
                SeuNumero = documento.NumeroControle
                ,
                NossoNumero = ObterNossoNumero(documento),
                DataEmissao = documento.DataDocumento
            ,
                DataVencimento = documento.DataVencimento
            ,
                NumeroDoDocumento = ConvertExtentions.RemoveCharacter(documento.NumeroDocumento, "_", " ")
            ,
                ValorDoTitulo = documento.ValorDocumento
            ,
                TipoInscricaoPagador = ConvertExtentions.To<int>(ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao))
            ,
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos()
            ,
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            ,
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos()
            ,
                Cidade = documento.Sacado?.Cidade?.Trim()
                    .EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            ,
                Estado = documento.Sacado?.Uf?.Trim().EmMaiusculo()
            ,
                DataLimiteDesconto1 = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : ""
            ,
                ValorDesconto1 = documento.ValorDesconto
            ,
                Especie = documento.TipoDocumento
            ,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            ,
                ValorJurosDia = documento.JurosPorDia
            ,
                ValorAbatimento = documento.ValorAbatimento
            ,
                Carteira = ObterTipoDeCarteira()

            };
            // PreencherContratoCasoNecessario reads Carteira, so it must run after the initializer
            // has set it.
            var detalheBp = registroDetalhe1;
            PreencherContratoCasoNecessario(detalheBp);
            PreencherDescontos(detalheBp, documento);
            PreencherJuros(detalheBp, documento);
            PreencherInstrucoes(detalheBp, documento);
            PreencherSacadorAvalista(detalheBp, documento);
            return detalheBp;
        }

        private void PreencherContratoCasoNecessario(BancoBradescoCob400Detalhe1Pau registroDetalhe1)
        {
            // "4" and "5" are what ObterTipoDeCarteira returns for Vinculado and Garantia. An
            // override from OutrasInformacoes1 with either value also triggers the contract
            // number.
            var carteirasComContrato = new List<string> { "5", "4" };
            if (!carteirasComContrato.Contains(registroDetalhe1.Carteira)) return;
            registroDetalhe1.NumeroDoContrato = ContaCorrenteCobranca.CodigoConvenio;

        }

        private string ObterTipoDeCarteira()
        {
            // A non-empty OutrasInformacoes1 replaces the modality mapping entirely and is used as
            // given.
            if (!string.IsNullOrEmpty(ContaCorrenteCobranca.OutrasInformacoes1))
                return ContaCorrenteCobranca.OutrasInformacoes1;

            return ContaCorrenteCobranca.ModalidadeDeCobranca switch
            {
                ModalidadeDeBoletoEnum.Descontado => "2",
                ModalidadeDeBoletoEnum.Vinculado => "4",
                ModalidadeDeBoletoEnum.Garantia => "5",
                ModalidadeDeBoletoEnum.NaoDefinido => "1",
                ModalidadeDeBoletoEnum.Normal => "1",
                ModalidadeDeBoletoEnum.NaoAlterar => "1",
                _ => "1"
            };
        }

        /// <summary>
        /// Only blank codes are replaced, with "01" and "00". Non-blank codes keep the untrimmed
        /// value the initializer copied.
        /// </summary>
        private void PreencherInstrucoes(BancoBradescoCob400Detalhe1Pau registroDetalhe1, DocumentoCobranca documento)
        {
            var i1 = documento.CodigoInstrucao1?.Trim();
            if (string.IsNullOrEmpty(i1))
            {
                registroDetalhe1.Instrucao1 = "01";
            }
            var i2 = documento.CodigoInstrucao2?.Trim();
            if (string.IsNullOrEmpty(i2))
            {
                registroDetalhe1.Instrucao2 = "00";
            }
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // Sends "0" when the bank issues the slip or generates the number and the action code
            // is "01". Otherwise the document's number is sent with its symbols stripped. For
            // example, with BancoGeraNossoNumero true and action "02", the document's number is
            // used.
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero)
                                              && ContaCorrenteCobranca.AcaoRemessa
                                              == "01"
                ? 0.ToString()
                : documento.NossoNumero.RemovaSimbolos();
        }

        private void PreencherDescontos(BancoBradescoCob400Detalhe1Pau registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa
            };

            // Discount messages are sorted by Codigo, not Ordem. The first two fill discount slots
            // 1 and 2, and any further ones are ignored.
            var mensagens = documento.Mensagens.Where(m => m.TipoEnum == TipoMensagemEnum.Desconto
                                                           && destinoMensagenm.Contains(m.DestinoEnum)).OrderBy(x => x.Codigo).ToList();

            if (!mensagens.Any()) return;

            var desconto1 = mensagens.FirstOrDefault();

            if (desconto1 != null)
            {

                // Slot 1 set here replaces the due-date discount that the initializer derived from
                // ValorDesconto.
                registroDetalhe1.DataLimiteDesconto1 = desconto1.Data.ToString("ddMMyy");
                registroDetalhe1.ValorDesconto1 = desconto1.Valor;
            }


            var desconto2 = mensagens.Skip(1).FirstOrDefault();

            if (desconto2 == null) return;

            registroDetalhe1.DataLimiteDesconto2 = desconto2.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto2 = desconto2.Valor;
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1Pau registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa
            };

            // Takes the first matching interest message in the list's own order and overrides the
            // document's JurosPorDia.
            var mensagemJuros = documento.Mensagens.FirstOrDefault(
                x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagemJuros == null) return;

            registroDetalhe1.ValorJurosDia = mensagemJuros.Valor;
        }

        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Pau registroDetalhe1, DocumentoCobranca documento)
        {
            // Nothing is written for a guarantor without a name, even if it has a tax number.
            if (documento.SacadorAvalista?.Nome is null) return;

            // The tax number is left-padded with zeros to 15 characters, or becomes 15 zeros when
            // blank. The name is then appended directly, so "123" with a name N gives
            // "000000000000123N".
            var sacador = string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim())
                ? 0.ToString().PadLeft(15, '0')
                : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');
            sacador += documento.SacadorAvalista?.Nome;
            registroDetalhe1.SacadorAvalistaEComplemento = sacador.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        /// <summary>
        /// Joins address type, street, number, complement and district with fixed separators. Blank
        /// parts leave their separators in place: "RUA", "FLORES", "10", "" and "CENTRO" give "RUA
        /// FLORES, 10 - ,CENTRO".
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var enderecoSacado = new[]
            {
                documento.Sacado?.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                ,
                " ",
                documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ", ",
                documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " - ",
                documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ",",
                documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos()

            };
            // string.Concat treats null elements as empty, so a missing Sacado gives null parts
            // rather than an error at this step.
            var enderecoCompletoSacado = string.Concat(enderecoSacado).Trim();
            enderecoCompletoSacado = enderecoCompletoSacado.TrimStart();
            return enderecoCompletoSacado;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailler = ObterTrailer();
            listaDeRegistros.Add(trailler);
        }

        /// <summary>
        /// The trailer takes the last number, so its sequence value equals the total record count,
        /// header and trailer included.
        /// </summary>
        private BancoBradescoCob400TrailerPau ObterTrailer()
        {
            var trailler = new BancoBradescoCob400TrailerPau
            {
                SequencialArquivo = ConvertExtentions.To<string>(ObterSequencialRegistroNoArquivo())
            };

            return trailler;
        }

        private BancoBradescoCob400HeaderPau ObterRegistroHeaderArquivo()
        {
            // The header uses the first document for agency and account. With no documents this is
            // null, and both helpers fall back to the account's own data.
            var documento = ContaCorrenteCobranca.DocumentosCobranca.FirstOrDefault();
            var header = new BancoBradescoCob400HeaderPau
            {
                Banco = "611",
                Operacao = ConvertExtentions.To<int>(EnumTipoDeArquivo.Remessa),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BANCO PAULISTA"
                ,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                Agencia = ObterAgencia(documento),
                ContaCorrente = ObterContaCorrente(documento)
            };

            return header;
        }

        private string ObterContaCorrente(DocumentoCobranca documento)
        {
            // Takes the account number before any '-' and appends the separate check digit. For
            // example, "12345-6" with digit "6" gives "123456".
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            var digitoConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;
            conta += digitoConta;
            // A document's own account is used only when CendenteDifBoleto is set and the
            // document's ContaCedente is not blank.
            if (documento == null || !documento.CendenteDifBoleto)
                return conta;

            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim())) return conta;

            // "9876-5" gives "98765". A value without '-' is used whole, with no digit appended.
            var contaCedentes = documento.ContaCedente.Split('-');
            digitoConta = string.Empty;
            conta = contaCedentes[0];
            if (contaCedentes.Length > 1)
            {
                digitoConta = contaCedentes[1];
            }
            conta += digitoConta;
            return conta;
        }

        private string ObterAgencia(DocumentoCobranca documento)
        {
            // Keeps the part before '-', strips leading zeros and pads back to four digits.
            // "0012-3" gives "0012". Values longer than four digits are not cut, so "12345" stays
            // "12345".
            var agenciaDefault = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia?.Split('-')[0]
                .TrimStart('0').PadLeft(4, '0');
            if (documento == null || !documento.CendenteDifBoleto)
                return agenciaDefault;

            agenciaDefault = !string.IsNullOrEmpty(documento.AgenciaCedente)
                ? (documento.AgenciaCedente?.Split('-')[0]).TrimStart('0').PadLeft(4, '0') : agenciaDefault;
            return agenciaDefault;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment, so the first record gets 1.
            return ++SequencialRegistroArquivo;
        }

        /// <summary>
        /// Maps CNPJ to "2", CPF to "1" and anything else to "0". The caller converts the result to
        /// int.
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
                default:
                    return "0";
            }
        }
    }
}
