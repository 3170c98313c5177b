/*
 * Builds a CNAB 400 collection remittance file for Banco Safra as an ordered list of record
 * objects: one header, then a type 1 detail for each collection document, followed by an optional
 * type 6 detail, then a trailer. The base class supplies ContaCorrenteCobranca and consumes the
 * engine and list built here. Two counters on the instance are shared across the builders.
 * SequencialRegistroArquivo numbers records in the order they are created. TotalTitulos counts
 * type 1 records for the trailer. Neither counter is reset in this class, so a new instance starts
 * both at zero.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSafra.Cnab400.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSafra.Cnab400
{
    public class RemessaBancoSafraCob400 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Used both as the header service code and as the inclusion action that AcaoRemessa is
        /// compared against in the nosso número and fine rules.
        /// </summary>
        private const string TipoRemessaInclusao = "01";

        /// <summary>
        /// Holds the last record sequence number handed out, so the first record built gets 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        /// <summary>
        /// Counts type 1 records only, since type 6 records are not titles; it feeds the trailer's
        /// QuantidadeTitulos.
        /// </summary>
        private int TotalTitulos { get; set; }

        public RemessaBancoSafraCob400()
        {
            LayoutBancario = new BancoSafraCob400Layout();
        }
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine is given all four record classes, so each object in the mixed list is
            // written with its own fixed-width layout.
            return new MultiRecordEngine(
                typeof(BancoSafraCob400Header),
                typeof(BancoSafraCob400Detalhe1),
                typeof(BancoSafraCob400Detalhe6),
                typeof(BancoSafraCob400Trailer));
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            // Order matters: the header must be built first to take sequence 1, and the trailer
            // last so it gets the final number and can sum the detail records already in the list.
            AdicioneHeader(listaDeRegistros);

            AdicioneRegistros(listaDeRegistros);

            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailer = ObterTrailer(listaDeRegistros);

            listaDeRegistros.Add(trailer);
        }

        private BancoSafraCob400Trailer ObterTrailer(List<object> listaDeRegistros)
        {
            // Only objects whose exact type is the type 1 detail are summed. For example, titles
            // of 100.00 and 50.50 give 150.50, and any type 6 records in between are ignored.
            var somaDosValoresDosTitulos =
                listaDeRegistros.Where(detalhe1 => detalhe1.GetType() == typeof(BancoSafraCob400Detalhe1))
                                .Cast<BancoSafraCob400Detalhe1>()
                                .Sum(c => c.ValorDoTitulo);


            var trailer = new BancoSafraCob400Trailer()
            {
                QuantidadeTitulos = TotalTitulos.ToString(),
                ValorTotalTitulos = somaDosValoresDosTitulos,
                SequencialArquivo = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                SequencialRegistro = ObterSequenciaRegistro()
            };

            return trailer;
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Each document's type 1 record is built before its type 6, so the sequence runs:
            // header 1, document A type 1 = 2, its type 6 = 3, document B type 1 = 4, trailer 5.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe6 = ObterRegistroDetalhe6(documento);
                if (registroDetalhe6 != null)
                    listaDeRegistros.Add(registroDetalhe6);
            }
        }

        private BancoSafraCob400Detalhe6 ObterRegistroDetalhe6(DocumentoCobranca documento)
        {
            // The first discount message goes in the type 1 record, so this keeps the second and
            // third; any beyond the third are not written. Both paths filter by destination.
            var destinoMensagem = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagemDesconto2E3 = documento.Mensagens
                .Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagem.Contains(x.DestinoEnum))
                .Skip(1)
                .ToList();

            // Returning here happens before ObterSequenciaRegistro is called, so a document with
            // no abatement and at most one discount message consumes no sequence number.
            if (documento.ValorAbatimento <= decimal.Zero && !mensagemDesconto2E3.Any())
                return null;

            // Missing second or third discounts leave their fields as empty strings and zero, and
            // dates use ddMMyyyy, eight digits, unlike the ddMMyy in the type 1 record.
            var mensagemDesconto2 = mensagemDesconto2E3.FirstOrDefault();
            string tipoDesconto2 = string.Empty;
            string dataDesconto2 = string.Empty;
            decimal valorDesconto2 = 0;
            if (mensagemDesconto2 != null)
            {
                tipoDesconto2 = mensagemDesconto2.CodigoInstrucao;
                dataDesconto2 = mensagemDesconto2.Data.ToString("ddMMyyyy");
                valorDesconto2 = mensagemDesconto2.Valor;
            }

            var mensagemDesconto3 = mensagemDesconto2E3.Skip(1).FirstOrDefault();
            string tipoDesconto3 = string.Empty;
            string dataDesconto3 = string.Empty;
            decimal valorDesconto3 = 0;
            if (mensagemDesconto3 != null)
            {
                tipoDesconto3 = mensagemDesconto3.CodigoInstrucao;
                dataDesconto3 = mensagemDesconto3.Data.ToString("ddMMyyyy");
                valorDesconto3 = mensagemDesconto3.Valor;
            }

            var registroDetalhe6 = new BancoSafraCob400Detalhe6()
            {
                ValorAbatimento = documento.ValorAbatimento,
                SequencialArquivo = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                SequencialRegistro = ObterSequenciaRegistro(),
                TipoDesconto2 = tipoDesconto2,
                ValorDesconto2 = valorDesconto2,
                DataLimiteDesconto2 = dataDesconto2,
                TipoDesconto3 = tipoDesconto3,
                ValorDesconto3 = valorDesconto3,
                DataLimiteDesconto3 = dataDesconto3,
            };

            return registroDetalhe6;
        }

        private BancoSafraCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Incremented once per call, so TotalTitulos equals the number of type 1 records
            // added.
            TotalTitulos++;

            // Takes the text before the first hyphen and appends the separate check digit, e.g.
            // "1234-x" with digit "5" becomes "12345". With no hyphen, the whole string is kept.
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0] + ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia;
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0] + ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // SequencialRegistro is taken inside this initializer, so the type 1 record always
            // gets a lower number than the type 6 built after it. A null guarantor name stays null
            // through the ?. chain.
            var registroDetalhe1 = new BancoSafraCob400Detalhe1()
            {
                EmpresaTipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                EmpresaInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos(),
                BancoCobranca = ContaCorrenteCobranca.Banco,
                AgenciaBeneficiario = agencia,
                ContaBeneficiario = conta,
                AgenciaCobraca = agencia,
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                Aceite = documento.Aceito,
                Carteira = ContaCorrenteCobranca.Carteira.Tipo,
                Instrucao1 = documento.CodigoInstrucao1,
                Instrucao2 = documento.CodigoInstrucao2,
                SeuNumero = documento.NumeroDocumento.RemoveCharacter("_", " ").Replace("-", " "),
                UsoEmpresa = documento.NumeroControle,
                NossoNumero = ObterNossoNumero(documento),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoPagador = ObterEnderecoCompletoDoSacado(documento),
                BairroPagador = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CepPagador = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                CidadePagador = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EstadoPagador = documento.Sacado.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Especie = documento.TipoDocumento,
                ValorDesconto = documento.ValorDesconto,
                BancoEmitenteBoleto = "422",
                SequencialArquivo = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                SequencialRegistro = ObterSequenciaRegistro(),
                SacadorAvalista = documento.SacadorAvalista.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            };

            var registro = registroDetalhe1;

            // Protest days are written only when instruction 2 is "10" and the days are positive.
            // Null instruction codes become "" and never match.
            var instrucoesProtesto = new List<string>() { "10" };
            if (documento.DiasProtesto > decimal.Zero && instrucoesProtesto.Contains(documento.CodigoInstrucao2 ?? ""))
            {
                registro.NumDiasProtesto = documento.DiasProtesto.ToString();
            }

            // Write-off/return days use the same NumDiasProtesto field. When both this and the
            // protest condition hold, these days overwrite the protest days set just above.
            var instrucoesDevolocao = new List<string>() { "02", "03" };
            if (documento.DiasParaBaixaDevolucao > decimal.Zero && (instrucoesDevolocao.Contains(documento.CodigoInstrucao1 ?? "") || instrucoesDevolocao.Contains(documento.CodigoInstrucao2 ?? "")))
            {
                registro.NumDiasProtesto = documento.DiasParaBaixaDevolucao.ToString();
            }

            // PreencherDesconto1 runs after the initializer, so a discount message replaces the
            // ValorDesconto taken from documento.ValorDesconto.
            PreencherDesconto1(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherMultaOuAbatimento(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        private void PreencherJuros(BancoSafraCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagem = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            // Only the first interest message aimed at the remittance is used, and only its Valor.
            // Without one, ValorJurosDia keeps its default.
            var mensagemJuros = documento.Mensagens.FirstOrDefault(f => f.TipoEnum == TipoMensagemEnum.Juros && destinoMensagem.Contains(f.DestinoEnum));
            if (mensagemJuros == null)
                return;
            
            registroDetalhe1.ValorJurosDia = mensagemJuros.Valor;
        }

        /// <summary>
        /// Returns empty only on an inclusion where the bank issues the slip or generates the
        /// number. Every other action sends the document's number with symbols removed.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // *** Importante: Para boleto com geração do NN pelo banco não deve informa-lo
            if ((documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && (ContaCorrenteCobranca.AcaoRemessa == TipoRemessaInclusao))
                return string.Empty;

            return documento.NossoNumero.RemovaSimbolos();
        }

        private void PreencherDesconto1(BancoSafraCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagem = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            // Same filter as the type 6 builder but without Skip, so the first discount message
            // lands here and later ones go to the type 6 record.
            var mensagemDesconto = documento.Mensagens
                                        .FirstOrDefault(x => destinoMensagem.Contains(x.DestinoEnum)
                                                        && x.TipoEnum == TipoMensagemEnum.Desconto);

            if (mensagemDesconto == null)
                return;

            // CodigoInstrucao is converted to int with To<int>. The limit date is left empty when
            // the account uses discount per day of early payment.
            registroDetalhe1.TipoDesconto = mensagemDesconto.CodigoInstrucao.To<int>();
            registroDetalhe1.ValorDesconto = mensagemDesconto.Valor;
            registroDetalhe1.DataLimiteDesconto = ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao ? string.Empty : mensagemDesconto.Data.ToString("ddMMyy");
        }

        private void PreencherMultaOuAbatimento(BancoSafraCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagem = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            // Action "04" sends the abatement amount formatted with two decimals, with
            // RemoveCharacter applied for ',' and '.'. Other actions may send fine data instead,
            // in the same field.
            if (ContaCorrenteCobranca.AcaoRemessa == "04")
            {
                registroDetalhe1.ValorAbatimentoOuMulta = documento.ValorAbatimento.ToString("N2").RemoveCharacter(",.", "");
            }
            else
            {
                var mensagemMulta = documento.Mensagens.FirstOrDefault(f => f.TipoEnum == TipoMensagemEnum.Multa && destinoMensagem.Contains(f.DestinoEnum));

                // Fine data is only sent on inclusion. For other actions, ValorAbatimentoOuMulta
                // is left unset even when a fine message exists.
                if (mensagemMulta != null && (ContaCorrenteCobranca.AcaoRemessa == TipoRemessaInclusao))
                {
                    registroDetalhe1.ValorAbatimentoOuMulta = ObterInformacaoMulta(documento, mensagemMulta);
                }
            }
        }

        private string ObterInformacaoMulta(DocumentoCobranca documento, IMensagem mensagemMulta)
        {
            if (mensagemMulta == null)
                return string.Empty;

            // The result is ddMMyy (6 chars) plus a 4-char percentage plus "000", 13 chars in all.
            // Substring keeps the leftmost four digits. If RemovaSimbolos strips the separator, 2
            // gives "0200", 12.50 gives "1250" and 100 gives "1000".
            string data = mensagemMulta.Data.ToString("ddMMyy");
            string percentual = mensagemMulta.Percentual.ToString("N2").RemovaSimbolos().PadLeft(4, '0').Substring(0, 4);

            return data + percentual + "000";
        }

        private string ObterEnderecoCompletoDoSacado(DocumentoCobranca documento)
        {
            // The shape is "TYPE STREET, NUMBER - COMPLEMENT". Trim only strips the outer spaces,
            // so an empty complement leaves the result ending in " -".
            var enderecoCompleto = $"{documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} {documento.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}, {documento.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} - {documento.Sacado.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}";

            return enderecoCompleto.Trim();
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            // Maps CNPJ to "2", CPF to "1" and anything else to "0". The payer's code is then
            // converted to int by the caller.
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";

                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";

                default:
                    return "0";
            }
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registroHeaderArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeaderArquivo);
        }

        private BancoSafraCob400Header ObterRegistroHeaderArquivo()
        {
            // Unlike the detail records, the header's agency is sent without its check digit,
            // while the account still has its digit appended. DataGeracao is the current local
            // date.
            var headerRemessa = new BancoSafraCob400Header()
            {
                CodigoSerivo = TipoRemessaInclusao,
                LiteralServico = "COBRANCA",
                TipoRegistro = "0",
                IdentificacaoArquivo = "1",
                LiteralArquivo = "REMESSA",
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0] + ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemoverAcentos(),
                CodigoBanco = "422",
                NomeDoBanco = "BANCO SAFRA S/A".RemoverAcentos().EmMaiusculo(),
                DataGeracao = DateTime.Today,
                SequencialArquivo = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                SequencialRegistro = ObterSequenciaRegistro()
            };

            return headerRemessa;
        }

        private string ObterSequenciaRegistro()
        {
            // Pre-increment means the first call returns "1" and each later call returns the next
            // integer.
            return (++SequencialRegistroArquivo).ToString();
        }
    }
}
