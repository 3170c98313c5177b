/*
 * Builds the record list for a Bradesco CNAB 400 direct-debit collection remittance and the
 * FileHelpers engine that writes it. CrieListaDeRegistros adds one header, then for each
 * collection document one Detalhe1 record and an optional Detalhe2 record, then one trailer. Every
 * record takes its sequence number from the shared SequencialRegistroArquivo counter at the moment
 * it is built. Because of this, the header gets 1, details follow in list order, and the trailer's
 * number equals the total record count. Account, agency and company data come from
 * ContaCorrenteCobranca, and per-document values come from each DocumentoCobranca.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400DebitoCC.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400DebitoCC
{
    /// <summary>
    /// Fills the base class's LayoutBancario and the two hooks the base class calls to produce the
    /// remittance: the engine and the ordered record list.
    /// </summary>
    public class RemessaBancoBradescoCob400DebitoCcDebitoCc : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// Running record counter for the file, incremented only through
        /// ObterSequencialRegistroNoArquivo.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400DebitoCcDebitoCc()
        {
            LayoutBancario = new BancoBradescoCob400DebitoCcLayout();
        }

        /// <summary>
        /// The engine is given the four record types that CrieListaDeRegistros can emit, so it can
        /// write each object in the list with its own layout.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(typeof(BancoBradescoCob400DebitoCcHeader),
                typeof(BancoBradescoCob400DebitoCcDetalhe1),
                typeof(BancoBradescoCob400DebitoCcDetalhe2),
                typeof(BancoBradescoCob400DebitoCcTrailer));
        }

        /// <summary>
        /// The order of these three calls sets the sequence numbers: the header first, then the
        /// details, then the trailer last.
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

        /// <summary>
        /// Detalhe1 is built and numbered before Detalhe2, so a document's optional second record
        /// always directly follows its first.
        /// </summary>
        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);
            }
        }

        /// <summary>
        /// Returns null when the document has neither a second or later discount nor an "Outras"
        /// message. Multa, juros or protesto messages alone do not produce this record.
        /// </summary>
        private BancoBradescoCob400DebitoCcDetalhe2 ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto };
            var destinoMensagenm = new List<DestinoMensagenEnum> {DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};

            // Only discounts after the first are used here. Unlike the other message filters,
            // GerarMensagem is not checked. Example: discounts A, B, C, D give [B, C, D]; B fills
            // Desconto2, C fills Desconto3, and D is dropped.
            var descontos = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();
            var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum) && x.GerarMensagem).OrderBy(x=>x.Ordem).ToList();
            var outrasMensagens = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum) && x.GerarMensagem).OrderBy(x => x.Ordem).ToList();

            // This check runs before the demonstrativo line is added, so a document with only a
            // demonstrativo gets no Detalhe2.
            if (!descontos.Any() && !outrasMensagens.Any())
                return null;

            // The sequence number is taken only after the null check, so a skipped Detalhe2 leaves
            // no gap in the numbering.
            var registroDetalhe2 = new BancoBradescoCob400DebitoCcDetalhe2
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            var desconto1 = descontos.FirstOrDefault();
            if (desconto1 != null)
            {
                registroDetalhe2.DataDesconto2 = desconto1.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += desconto1.Valor;
            }
            var desconto2 = descontos.Skip(1).FirstOrDefault();
            if (desconto2 != null)
            {
                registroDetalhe2.DataDesconto3 = desconto2.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = desconto2.Valor;
            }

            // The demonstrativo handling applies only when the bank emits the boleto. It can also
            // remove existing messages from outrasMensagens.
            if (documento.BancoEmiteBoleto)
            {
                PreencherOutrasMensagensComDemonstrativo(documento, ref outrasMensagens);
            }
            
            // Multa, juros and protesto messages, sorted by Ordem, come first, followed by the
            // "Outras" messages.
            var outrasMensagensConcatenada = new List<IMensagem>();
            outrasMensagensConcatenada.AddRange(mensagens);
            outrasMensagensConcatenada.AddRange(outrasMensagens);

            // Only the first four messages are written, into the public fields Mensagem1 to
            // Mensagem4, looked up by name through reflection. If a field with that name does not
            // exist, the null-conditional call skips it silently.
            for (int i = 0; i < outrasMensagensConcatenada.Count; i++)
            {
                if (i > 3)
                    continue;

                var nomeMensagem = string.Format("Mensagem{0}", i + 1);
                var propredade = registroDetalhe2.GetType().GetField(nomeMensagem);

                propredade?.SetValue(registroDetalhe2, outrasMensagensConcatenada[i].Descricao.EmMaiusculo().RemoverTagHtml());
            }

            // Agency and account take the part before the first hyphen. These values can be
            // replaced on the next call when the document has its own cedente account.
            registroDetalhe2.NossoNumero = ObterNossoNumero(documento);
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;
            
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);

            return registroDetalhe2;
        }

        /// <summary>
        /// Removes messages whose description contains the uppercased notes-and-installments
        /// literal. It then inserts the first non-empty line of the demonstrativo at the front of
        /// the list. Because of ref, the caller's variable points to the new filtered list.
        /// </summary>
        private static void PreencherOutrasMensagensComDemonstrativo(DocumentoCobranca documento, ref List<IMensagem> outrasMensagens)
        {
            outrasMensagens =
               outrasMensagens.Where(
                   x =>
                       !x.Descricao.Contains(
                           "Numero(s) da(s) Nota(s) e Parcela".EmMaiusculo())).ToList();
            if (string.IsNullOrEmpty(documento.Demonstrativo)) return;

            // Newlines are turned into '#' before the split, so a '#' already in the text also
            // splits a line. Only the first line is checked, and the second line is used only when
            // the first is empty.
            var linhas = documento.Demonstrativo.Replace("\n", "#")
                .RemoverTagHtml().EmMaiusculo().Split('#');
            string notasParcelas = string.Empty;

            if (linhas.Length > 0)
            {
                notasParcelas = linhas[0];
            }
           
            if (string.IsNullOrEmpty(notasParcelas) && linhas.Length > 1)
            {
                notasParcelas = linhas[1];
            }

            if (string.IsNullOrEmpty(notasParcelas))
                return;

            outrasMensagens.Insert(0, new Mensagem { Descricao = notasParcelas });
        }

        /// <summary>
        /// Applies only when CendenteDifBoleto is set and AgenciaCedente is non-empty. The account
        /// is replaced only when ContaCedente is not blank. Example: "1234-5" sets the account to
        /// "1234" and the digit to "5". Without a hyphen, the account is replaced but the digit
        /// stays from the main account.
        /// </summary>
        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400DebitoCcDetalhe2 registroDetalhe2)
        {
            if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente)) return;
            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];
            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim())) return;
            var contaCCCedente = documento.ContaCedente.Split('-');
            registroDetalhe2.ContaCorrente = contaCCCedente[0];
            if (contaCCCedente.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito = contaCCCedente[1];
            }
        }

        /// <summary>
        /// The payer's debit agency and account take the part before the first hyphen.
        /// DataLimiteDesconto is the due date in ddMMyy only when ValorDesconto is positive;
        /// otherwise it is empty. EmitenteBoleto is "1" when the bank emits the boleto and "2"
        /// otherwise.
        /// </summary>
        private BancoBradescoCob400DebitoCcDetalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            var registroDetalhe1 = new BancoBradescoCob400DebitoCcDetalhe1
            {
                CodigoDoBanco = documento.ContaCorrenteSacado.CodigoDoBanco,
                AgenciaDebito = documento.ContaCorrenteSacado.NumeroDaAgencia.Split('-')[0],
                AgenciaDebitoDigito = documento.ContaCorrenteSacado.DigitoVerificadorDaAgencia,
                ContaDebito = documento.ContaCorrenteSacado.NumeroDaConta.Split('-')[0],
                RazaoDaContaDebito = ContaCorrenteCobranca.OutrasInformacoes1,
                ContaDebitoDigito = documento.ContaCorrenteSacado.DigitoVerificadorDaConta,
                IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento),
                Aceite = documento.Aceito,
                EmitenteBoleto = documento.BancoEmiteBoleto ? "1" : "2",
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                Instrucao1 = documento.CodigoInstrucao1,
                Instrucao2 = documento.CodigoInstrucao2,
                SeuNumero = documento.NumeroControle,
                NossoNumero = ObterNossoNumero(documento),
                DataEmissao = documento.DataDocumento,
                EnderecamentoDebitoAutomatico = ContaCorrenteCobranca.OutrasInformacoes2,
                DataVencimento = documento.DataVencimento,
                NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", " "),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorJurosDia = documento.JurosPorDia,
                ValorAbatimento = documento.ValorAbatimento
            };
            return registroDetalhe1;
        }

        /// <summary>
        /// Sends "0" for a new entry (AcaoRemessa "01") when the bank emits the boleto or generates
        /// the nosso número. Otherwise it sends the document's number with symbols removed.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) &&
                   ContaCorrenteCobranca.AcaoRemessa == "01"
                ? 0.ToString()
                : documento.NossoNumero.RemovaSimbolos();
        }

        /// <summary>
        /// Parts are joined with fixed separators whether or not they are empty. Example: an empty
        /// complement gives "RUA X, 10 - ,CENTRO". When Sacado is null, the elements are null and
        /// string.Concat treats them as empty.
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var enderecoSacado = new[]
                                 {
                                     documento.Sacado?.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                     " ",
                                     documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                     ", ",
                                     documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                     " - ",
                                     documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                     ",",
                                     documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                 };
            var enderecoSacadoStr = string.Concat(enderecoSacado).Trim();
            enderecoSacadoStr = enderecoSacadoStr.TrimStart();
            return enderecoSacadoStr;
        }

        /// <summary>
        /// When the payer account has a non-blank IdentificacaoClienteEmpresa, it is returned as
        /// stored. Otherwise the code is "0" + carteira(3) + agência(5) + conta(7) + dígito.
        /// Example: carteira "9", agência "1234-5", conta "12345", dígito "6" gives
        /// "00090123400123456".
        /// </summary>
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            if (!string.IsNullOrEmpty(documento.ContaCorrenteSacado?.IdentificacaoClienteEmpresa?.Trim()))
                return documento.ContaCorrenteSacado.IdentificacaoClienteEmpresa;

            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');
            var carteira = this.ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var contaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            var digitoConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            // With a separate cedente, the agency is padded to 5 as before. The document's
            // account, however, is used without padding or symbol removal. The digit is cleared
            // unless the account has a hyphen part.
            if (documento.CendenteDifBoleto)
            {
                agencia = !string.IsNullOrEmpty(documento.AgenciaCedente) ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0') : agencia;
                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var contaCorrenteArray = documento.ContaCedente.Split('-');
                    digitoConta = string.Empty;
                    contaCorrente = contaCorrenteArray[0];
                    if (contaCorrenteArray.Length > 1)
                    {
                        digitoConta = contaCorrenteArray[1];
                    }
                }
            }

            var codigo = "0" + carteira + agencia + contaCorrente + digitoConta;

            return codigo;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailler = ObterTrailer();
            listaDeRegistros.Add(trailler);
        }

        /// <summary>
        /// Built last, so its sequence number equals the number of records in the file, itself
        /// included.
        /// </summary>
        private BancoBradescoCob400DebitoCcTrailer ObterTrailer()
        {
            var registroTrailler = new BancoBradescoCob400DebitoCcTrailer
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return registroTrailler;
        }

        /// <summary>
        /// Fixed bank code, literals and service type, plus the agreement code and cedente name
        /// taken from the collection account. As the first record built, it gets sequence number 1.
        /// </summary>
        private BancoBradescoCob400DebitoCcHeader ObterRegistroHeaderArquivo()
        {
            return new BancoBradescoCob400DebitoCcHeader
            {
                Banco = "237",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = this.ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao = System.DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BRADESCO",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
            };
        }

        /// <summary>
        /// Pre-increments the counter, so the first call returns 1 and each later call returns the
        /// next integer.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            return ++SequencialRegistroArquivo;
        }

        /// <summary>
        /// Maps CNPJ to "2", CPF to "1" and any other value to "0". The caller converts the result
        /// to int for TipoInscricaoPagador.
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
