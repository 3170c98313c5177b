/*
 * Builds the record list for a CNAB 400 remittance file, which a FileHelpers MultiRecordEngine
 * then writes. The list holds a header, then a Detalhe1 and a Detalhe2 for each billing document,
 * then a trailer. Detalhe1 takes the main title data and the first discount, fine and interest
 * messages. Detalhe2 takes up to four printable messages and the invoice key. A single counter
 * gives every record its sequence number at the moment the record is built, so the order of the
 * build calls fixes the numbering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOuribank.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOuribank.Cnab400
{
    public class RemessaBancoOuribankCob400 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Only ObterSequencialRegistroNoArquivo changes this, and it increments before returning,
        /// so the first record built gets 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        private const int Zero = 0;
        /// <summary>
        /// Used to skip the first discount message in Detalhe2, because PreencherDesconto1 already
        /// puts that message in Detalhe1.
        /// </summary>
        private const int IndiceUm = 1;
        public RemessaBancoOuribankCob400()
        {
            LayoutBancario = new BancoOuribankCob400Layout();
        }

        /// <summary>
        /// The engine must know every record type that CrieListaDeRegistros adds, or it cannot
        /// write them.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine
            (
                 typeof(BancoOuribankCob400Header)
                , typeof(BancoOuribankCob400Detalhe1)
                , typeof(BancoOuribankCob400Detalhe2)
                , typeof(BancoOuribankCob400Trailer)
            );
        }

        /// <summary>
        /// Sequence numbers follow this call order. With two documents, the header gets 1, the
        /// first document's records get 2 and 3, the second's get 4 and 5, and the trailer gets 6.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            List<object> listaDeRegistros = new List<object>();

            AdicioneHeader(listaDeRegistros);

            AdicioneRegistros(listaDeRegistros);

            AdicioneTrailler(listaDeRegistros); //também pode ser chamado de trailer

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var header = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(header);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Detalhe1 is built before Detalhe2 for each document, so it always takes the lower
            // sequence number of the pair.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var regDetalhe1 = ObterRegistroDetalhe1(documento);

                listaDeRegistros.Add(regDetalhe1);
                var regDetalhe2 = ObterRegistroDetalhe2(documento);
                if (regDetalhe2 != null) listaDeRegistros.Add(regDetalhe2);
            }
        }

        /// <summary>
        /// Collects fine, interest and protest messages, then "other" messages, and writes the
        /// first four into the MensagemN fields by reflection. Also sets the invoice key.
        /// </summary>
        private BancoOuribankCob400Detalhe2 ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            // Only messages sent to the remittance (alone or with the boleto) and with
            // GerarMensagem set are used, each group sorted by Ordem.
            var tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto };
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var msgDesconto = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).Skip(IndiceUm).ToList();
            var msgTiposConfigurados = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum) && x.GerarMensagem).OrderBy(x => x.Ordem).ToList();
            var msgOutras = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum) && x.GerarMensagem).OrderBy(x => x.Ordem).ToList();
            // With no key or the flag off, the empty string pads to 44 zeros.
            var chaveNfes = documento.GerarRegistroNotaFiscalNaRemessa ? ObterChaveNfeSeNecessario(documento) : string.Empty;

            var registroDetalhe2 = new BancoOuribankCob400Detalhe2()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ChaveNotaFiscal = chaveNfes.PadLeft(44, '0')
            };

            IMensagem msgMultaDescontoJuros = msgDesconto.FirstOrDefault();


            // When the bank prints the boleto, the "other" messages are filtered and the
            // demonstrativo's first line is put in front of them.
            if (documento.BancoEmiteBoleto)
            {
                PreencherOutrasMensagensComDemonstrativo(documento, ref msgOutras);
            }

            var listaDeMensagens = new List<IMensagem>();
            listaDeMensagens.AddRange(msgTiposConfigurados);
            // Configured types come before "other" messages, so they fill the lower Mensagem
            // slots.
            listaDeMensagens.AddRange(msgOutras);
            // Popular algum espaco no arquivo de acordo 
            for (int i = 0; i < listaDeMensagens.Count; i++)
            {
                // Only indexes 0 to 3 are written, to Mensagem1 to Mensagem4. With six messages,
                // the last two are dropped.
                if (i > 3)
                {
                    continue;
                }
                var nomeDaPropriedade = $"Mensagem{i + 1}";
                // GetField finds public fields only. If a field name is missing, campo is null and
                // that message is skipped.
                var campo = registroDetalhe2.GetType().GetField(nomeDaPropriedade);
                campo?.SetValue(registroDetalhe2, listaDeMensagens[i].Descricao.EmMaiusculo().RemoverTagHtml());
            }

            return registroDetalhe2;
        }

        /// <summary>
        /// Takes the list by ref because it rebinds it to a filtered copy.
        /// </summary>
        private static void PreencherOutrasMensagensComDemonstrativo(DocumentoCobranca documento, ref List<IMensagem> outrasMensagens)
        {
            // string.Contains is ordinal and case-sensitive, so a description matches only if it
            // contains exactly the phrase as returned by EmMaiusculo.
            outrasMensagens = outrasMensagens.Where(x => !x.Descricao.Contains((@"Numero(s) da(s) Nota(s) e Parcela").EmMaiusculo())).ToList();

            if (string.IsNullOrEmpty(documento.Demonstrativo)) return;
            // Newlines become '#' so that Split yields one entry per line. Any '#' already in the
            // text also splits.
            var arrayDemonstrativo = documento.Demonstrativo.Replace("\n", "#").RemoverTagHtml().EmMaiusculo().Split('#');
            string demostrativoFinal = string.Empty;
            if (arrayDemonstrativo.Length > 0m)
            {
                demostrativoFinal = arrayDemonstrativo[0];
            }

            // If the first line is empty, the second is used. Input "\nTEXTO\nMAIS" gives "TEXTO".
            if (string.IsNullOrEmpty(demostrativoFinal) && arrayDemonstrativo.Length > 1)
            {
                demostrativoFinal = arrayDemonstrativo[1];
            }

            if (string.IsNullOrEmpty(demostrativoFinal)) return;
            // Index 0 puts the demonstrativo ahead of the remaining "other" messages.
            outrasMensagens.Insert(0, new Mensagem
            {
                Descricao = demostrativoFinal
            });
        }

        /// <summary>
        /// Sets base values from the document first. The Preencher calls afterwards overwrite
        /// discount, interest and fine fields when the matching messages exist.
        /// </summary>
        private BancoOuribankCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            var registroDetalhe1 = new BancoOuribankCob400Detalhe1();
            registroDetalhe1.IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento);
            registroDetalhe1.Aceite = documento.Aceito;
            registroDetalhe1.CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa;
            registroDetalhe1.SeuNumero = documento.NumeroControle;
            registroDetalhe1.NossoNumero = ObterNossoNumero(documento);
            registroDetalhe1.DataEmissao = documento.DataDocumento;
            registroDetalhe1.DataVencimento = documento.DataVencimento;
            registroDetalhe1.NumeroDocumento = documento.NumeroDocumento.RemoveCharacter("_", " ");
            registroDetalhe1.ValorDoTitulo = documento.ValorDocumento;
            registroDetalhe1.TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>();
            registroDetalhe1.InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos();
            registroDetalhe1.NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.Endereco = ObterEnderecoCompletoSacado(documento);
            registroDetalhe1.Cidade = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.Uf = documento.Sacado.Uf.RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos();
            // This date and the value below are replaced in PreencherDesconto1 whenever a discount
            // message exists.
            registroDetalhe1.DataLimiteDesconto = (documento.ValorDesconto > decimal.Zero) ? documento.DataVencimento.ToString("ddMMyy") : "";
            registroDetalhe1.ValorDesconto = documento.ValorDesconto;
            registroDetalhe1.Especie = documento.TipoDocumento;
            // Taken here, before ObterRegistroDetalhe2 runs, which keeps Detalhe1 ahead of
            // Detalhe2 in the file.
            registroDetalhe1.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
            // Replaced by the interest message's Valor in PreencherJuros when one exists.
            registroDetalhe1.ValorJurosDia = documento.JurosPorDia;
            registroDetalhe1.ValorAbatimento = documento.ValorAbatimento;
            PreencherDesconto1(registroDetalhe1, documento);
            PreencherMulta(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherSacadorAvalista(registroDetalhe1, documento);
            return registroDetalhe1;
        }

        private string ObterChaveNfeSeNecessario(DocumentoCobranca documento)
        {
            // Returns "" when the invoice list is null or empty, or when its first key is null.
            var chaveNfe = documento.NotasFiscais?.FirstOrDefault()?.Chave ?? "";
            return chaveNfe;
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // Gives "0" only when the bank prints the boleto or generates the number and the
            // account's action code is "01". Otherwise it uses the document's own number without
            // symbols.
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01" ? 0.ToString() : documento.NossoNumero.RemovaSimbolos();
        }

        private void PreencherDesconto1(BancoOuribankCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            // Uses the first matching discount message, with no check of GerarMensagem or Ordem.
            var msgDesconto = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
            // Procura mensagem de desconto.
            if (msgDesconto == null) return;
            // DescontoBonificadoDia is filled only when the account flag is set and the
            // instruction code equals the per-calendar-day discount code. "N2" formats the value
            // with two decimals in the current culture before RemovaSimbolos.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && msgDesconto.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = msgDesconto.Valor.ToString("N2").RemovaSimbolos();
            }
            registroDetalhe1.DataLimiteDesconto = msgDesconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = msgDesconto.Valor;
        }

        private void PreencherJuros(BancoOuribankCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Procura mensagem de juros.
            var msgDesconto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            // Only the first interest message counts. Without one, the document's JurosPorDia
            // stays in the record.
            if (msgDesconto == null) return;
            registroDetalhe1.ValorJurosDia = msgDesconto.Valor;
        }

        private void PreencherSacadorAvalista(BancoOuribankCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // Without a sacador or a sacador name, the field keeps its default.
            if (documento.SacadorAvalista?.Nome == null) return;

            // A blank CPF/CNPJ becomes 14 zeros. Otherwise it is left-padded to 14, so
            // "12345678901" gives "00012345678901  NAME".
            var cnpjCpf = string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim()) ? 0.ToString().PadLeft(14, '0') : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim()?.PadLeft(14, '0');
            var    sacador = cnpjCpf + "  " + documento.SacadorAvalista?.Nome?.EmMaiusculo();
            registroDetalhe1.SacadorAvalistaEComplemento =
                sacador.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Null parts concatenate as empty, but the separators stay. "RUA", "A", "10", no
            // complement and "CENTRO" give "RUA A 10 -  CENTRO".
            var enderecoCompleto = new[]
            {
                documento.Sacado?.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), " ", documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), " ", documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()," - ",documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()," ",documento.Sacado?.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };

            var resultadoFinalEndereço = string.Concat(enderecoCompleto).Trim();
            resultadoFinalEndereço = resultadoFinalEndereço.TrimStart();
            return resultadoFinalEndereço;
        }

        private void PreencherMulta(BancoOuribankCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var codigoMulta = 0.ToString();
            // The code is "2" when the percentage is above zero and "0" otherwise. With no fine
            // message, both fields keep their defaults.
            var codigoMultaDetalhe = "2";
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Procura mensagem de Multa.
            var msgMulta = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (msgMulta == null) return;
            registroDetalhe1.PercentualMulta = msgMulta.Percentual;
            registroDetalhe1.CodigoMulta = msgMulta.Percentual > decimal.Zero ? codigoMultaDetalhe : codigoMulta;
        }

        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            // Only the part before '-' is kept as the agency, left-padded to 5 digits. The account
            // is padded to 7 digits and the carteira to 3.
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');
            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            var digitoVerificadorConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            // A document with its own agency or account overrides the account's values. Its
            // account is padded the same way, and the digit is empty when there is no '-'.
            if (documento.CendenteDifBoleto)
            {
                agencia = !string.IsNullOrEmpty(documento.AgenciaCedente) ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0') : agencia;
                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var arrayConta = documento.ContaCedente.Split('-');
                    digitoVerificadorConta = string.Empty;
                    conta = arrayConta[0].RemovaSimbolos().PadLeft(7, '0');
                    if (arrayConta.Length > 1)
                    {
                        digitoVerificadorConta = arrayConta[1];
                    }
                }
            }

            // Agency "1234-5", carteira "9", account "98765" and digit "4" give "0" + "009" +
            // "01234" + "0098765" + "4" = "00090123400987654".
            return "0" + carteira + agencia + conta + digitoVerificadorConta;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }

        /// <summary>
        /// Built last, so its sequence number equals the total number of records, itself included.
        /// </summary>
        private BancoOuribankCob400Trailer ObterTrailer()
        {
            var trailler = new BancoOuribankCob400Trailer
            {
                SequencialArquivo = (ObterSequencialRegistroNoArquivo()).To<string>()
            };
            return trailler;
        }

        /// <summary>
        /// Built first, so it takes sequence 1. DataGeracao is the local date when the list is
        /// built.
        /// </summary>
        private BancoOuribankCob400Header ObterRegistroHeaderArquivo()
            =>
                new BancoOuribankCob400Header
                {
                    CodigoEmpresa = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                    DataGeracao = DateTime.Today,
                    NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                    SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                    NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
                };

        private int ObterSequencialRegistroNoArquivo()
        {
            SequencialRegistroArquivo++;
            return SequencialRegistroArquivo;
        }

        /// <summary>
        /// Cnpj maps to "2" and Cpf to "1". Any other value gives "0". The caller converts the
        /// result to int.
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
            }
            return "0";
        }
    }
}
