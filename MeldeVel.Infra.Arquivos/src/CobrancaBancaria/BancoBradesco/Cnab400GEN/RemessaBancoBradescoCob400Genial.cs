/*
 * Builds the ordered list of records for a bank remittance file with bank code 237, which a
 * FileHelpers MultiRecordEngine then writes out. CrieListaDeRegistros adds a header, then a
 * transaction record and a sacador record for each DocumentoCobranca of ContaCorrenteCobranca, and
 * finally a trailer. Every record builder takes the next number from the instance counter
 * SequencialRegistroArquivo, so records are numbered in the order they are built. Each transaction
 * record is first filled from the document and account, then overwritten with discount, interest,
 * protest and fine data from the document's messages whose destination is BoletoERemessa or
 * Remessa.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400GEN.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using FileHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400GEN
{
    internal class RemessaBancoBradescoCob400Genial : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Sent as the nosso número by ObterNossoNumero when the bank supplies that number.
        /// </summary>
        private const int Zero = 0;
        /// <summary>
        /// Starts at 0 for a new instance and is changed only by ObterSequenciaRegistro, so the
        /// first record built gets "1"; a second call to CrieListaDeRegistros on the same instance
        /// continues from the last number.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400Genial()
        {
            LayoutBancario = new BancoBradescoCob400LayoutGenial();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Every object placed in the list by CrieListaDeRegistros is of one of these
            // registered record types.
            return new MultiRecordEngine(
                typeof(BancoBradescoCob400HeaderGenial),
                typeof(BancoBradescoCob400TransacaoGenial),
                typeof(BancoBradescoCob400RegistroMensagemGenial),
                typeof(BancoBradescoCob400RateioCreditoGenial),
                typeof(BancoBradescoCob400MultiplasTransfGenial),
                typeof(BancoBradescoCob400RegistroSacadorGenial),
                typeof(BancoBradescoCob400TrailerGenial));
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            // Order matters because numbers are handed out as records are built: with two
            // documents the header is 1, transaction 2, sacador 3, transaction 4, sacador 5 and
            // trailer 6.
            List<object> listas = new List<object>();
            AdicioneHeader(listas);
            AdicioneRegistros(listas);
            AdicioneTrailer(listas);
            return listas;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            BancoBradescoCob400HeaderGenial header = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(header);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (DocumentoCobranca documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                // The transaction record is built before its sacador record, so the sacador
                // record's number directly follows it.
                BancoBradescoCob400TransacaoGenial registroTransacao = ObterRegistroTransacao(documento);
                listaDeRegistros.Add(registroTransacao);

                BancoBradescoCob400RegistroSacadorGenial registroSacador = ObterRegistroSacador(documento);
                if (registroSacador != null)
                {
                    listaDeRegistros.Add(registroSacador);
                }

            }
        }

        private void AdicioneTrailer(List<object> listaDeRegistros)
        {
            // Built after all other records, so on a fresh instance its number equals the total
            // record count including itself.
            BancoBradescoCob400TrailerGenial trailerArquivo = ObterTrailer(listaDeRegistros);
            listaDeRegistros.Add(trailerArquivo);
        }

        private BancoBradescoCob400HeaderGenial ObterRegistroHeaderArquivo()
        {
            const string nomeBanco = "Bradesco";
            // The company code is the agreement code without spaces, the name is upper-cased
            // without accents or symbols, DataGravacao is today's date and SequencialRemessa is
            // the account's remittance number as text.
            BancoBradescoCob400HeaderGenial registroHeaderArquivo = new BancoBradescoCob400HeaderGenial
            {
                CodigoRemessa = "1",
                LiteralRemessa = "REMESSA",
                CodigoServico = "01",
                LiteralServico = "COBRANCA",
                CodigoEmpresa = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos(),
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoBanco = "237",
                NomeBanco = nomeBanco.EmMaiusculo(),
                DataGravacao = DateTime.Today,
                SequencialRegistro = ObterSequenciaRegistro(),
                SequencialRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
            };

            return registroHeaderArquivo;
        }

        /// <summary>
        /// Returns null when the bank issues the boleto or when no fine, interest or protest
        /// message is meant for the remittance; otherwise returns a record with the account data,
        /// nosso número, any second and third discount fields and the first matching fine, interest
        /// and protest descriptions. Building it takes a sequence number.
        /// </summary>
        private object ObterRegistroMensagem(DocumentoCobranca documento)
        {
            List<TipoMensagemEnum> tipoDeMensagens = new List<TipoMensagemEnum>()
                {
                    TipoMensagemEnum.Multa,
                    TipoMensagemEnum.Juros,
                    TipoMensagemEnum.Protesto,
                };

            List<DestinoMensagenEnum> destinoMensagem = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            if (documento.BancoEmiteBoleto)
            {
                return null;
            }

            var mensagens = documento.Mensagens.Where(x => tipoDeMensagens.Contains(x.TipoEnum) && destinoMensagem.Contains(x.DestinoEnum)).ToList();

            if (!mensagens.Any())
            {
                return null;
            }
            var mensagem1 = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagem.Contains(x.DestinoEnum));
            var mensagem2 = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagem.Contains(x.DestinoEnum));
            var mensagem3 = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagem.Contains(x.DestinoEnum));
            var mensagem4 = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagem.Contains(x.DestinoEnum));

            var registroMensagem = new BancoBradescoCob400RegistroMensagemGenial
            {
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                DigitoConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                NossoNumero = ObterNossoNumero(documento),
                Carteira = ContaCorrenteCobranca.Carteira.Codigo,
                SequencialRegistro = ObterSequenciaRegistro(),
            };

            // Runs before the message texts are set and only touches the DataLimiteDesconto2 and
            // DataLimiteDesconto3 fields.
            PreencherDescontos2E3Avancado(registroMensagem, documento);

            if (mensagem1 != null)
            {
                // Descriptions are upper-cased and stripped of HTML tags before being written.
                registroMensagem.Mensagem1 = mensagem1.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            if (mensagem2 != null)
            {
                registroMensagem.Mensagem2 = mensagem2.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            if (mensagem3 != null)
            {
                registroMensagem.Mensagem3 = mensagem3.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            if (mensagem4 != null)
            {
                registroMensagem.Mensagem4 = mensagem4.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            return registroMensagem;

        }

        /// <summary>
        /// Uses discount messages destined for the remittance whose Codigo is above 1, ordered by
        /// Codigo, and writes nothing unless at least two of them exist.
        /// </summary>
        private void PreencherDescontos2E3Avancado(BancoBradescoCob400RegistroMensagemGenial registroMensagem, DocumentoCobranca documento)
        {
            List<TipoMensagemEnum> tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Desconto
            };

            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            bool temMensagem = mensagens.Count() != 0;
            if (!temMensagem)
                return;

            List<IMensagem> mensagemDescontoMaisDe1Dia = mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && x.Codigo > 1).OrderBy(x => x.Codigo).ToList();

            bool temDescontoMaisDe1Dia = mensagemDescontoMaisDe1Dia.Any();
            if (!temDescontoMaisDe1Dia)
                return;

            var desconto2 = mensagemDescontoMaisDe1Dia.FirstOrDefault();
            // The buffer starts as two spaces; each discount appends its date as ddMMyy and its
            // value formatted N2 with separators removed and zero-padded to 13, so 150.5 becomes
            // "15050" and then "0000000015050".
            string descontoRegistroSegundo = " ".PadLeft(2);
            if (desconto2?.Codigo > 0)
            {
                descontoRegistroSegundo += desconto2.Data.ToString("ddMMyy") + $"{desconto2.Valor:N2}".Replace(",", "").Replace(".", "").PadLeft(13, '0');
            }

            var mensagemDescontoSegundoDiaDiferente = mensagemDescontoMaisDe1Dia.Skip(1).FirstOrDefault();
            if (!(mensagemDescontoSegundoDiaDiferente?.Codigo > 0))
                return;

            descontoRegistroSegundo += mensagemDescontoSegundoDiaDiferente.Data.ToString("ddMMyy") + $"{mensagemDescontoSegundoDiaDiferente.Valor:N2}".Replace(",", "").Replace(".", "").PadLeft(13, '0');

            // With both discounts appended the buffer is 40 characters: two spaces, the first date
            // and value at positions 2 to 20, the second at 21 to 39; offset 34 takes the last six
            // characters, and the same text goes into both fields.
            registroMensagem.DataLimiteDesconto2 = descontoRegistroSegundo.Substring(34, 6);
            registroMensagem.DataLimiteDesconto3 = descontoRegistroSegundo.Substring(34, 6);
        }

        /// <summary>
        /// DataLimiteDesconto is the due date only when the document has a discount value; the four
        /// Preencher calls then run in order and may replace DataLimiteDesconto, ValorDesconto,
        /// Instrucao1 and Instrucao2 set here.
        /// </summary>
        private BancoBradescoCob400TransacaoGenial ObterRegistroTransacao(DocumentoCobranca documento)
        {
            var registroTransacao = new BancoBradescoCob400TransacaoGenial
            {
                IdentificaoEmpresa = ObterIdentificacaoDaEmpresaNoBanco(),
                CodigoBanco = "237",
                CondicaoEmissao = documento.BancoEmiteBoleto ? "1" : "2",
                IdentificacaoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                Instrucao1 = documento.CodigoInstrucao1,
                Instrucao2 = documento.CodigoInstrucao2,
                Identificacao = "N",
                NossoNumero = ObterNossoNumero(documento),
                DataEmissao = documento.DataDocumento.ConverteDataParaString("ddMMyy"),
                DataVencimento = documento.DataVencimento.ConverteDataParaString("ddMMyy"),
                NumDocumento = documento.NumeroDocumento.RemoveCharacter("_"," "),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                NumeroInscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoPagador = ObterEnderecoCompletoSacado(documento).EmMaiusculo(),
                CEP = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                EspecieTitulo = documento.TipoDocumento,
                SequencialRegistro = ObterSequenciaRegistro(),
                ValorAbatimento = documento.ValorAbatimento
            };

            PreencherDesconto(registroTransacao, documento);
            PreencherJuros(registroTransacao, documento);
            PreencherProtesto(registroTransacao, documento);
            PreencherMulta(registroTransacao, documento);

            return registroTransacao;
        }

        private string ObterIdentificacaoDaEmpresaNoBanco()
        {
            // Concatenates "0", the carteira padded to 3, the agency padded to 5, the account
            // padded to 7 and the check digit: carteira "9", agency "1234-5", account "12345-6"
            // and digit "6" give "00090123400123456". PadLeft never shortens longer values, and a
            // null digit adds nothing.
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');
            var carteiraBradesco = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            string numeroDaConta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0].PadLeft(7, '0');
            string digitoVerificadorDaconta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();
            string identificaoEmpresa = "0" + carteiraBradesco + agencia + numeroDaConta + digitoVerificadorDaconta;
            return identificaoEmpresa;
        }

        private void PreencherDesconto(BancoBradescoCob400TransacaoGenial registroTransacao, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Only the first discount message for the remittance is used; its date and value
            // replace the defaults taken from the document.
            var mensagem = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));

            if (mensagem == null)
                return;

            registroTransacao.DataLimiteDesconto = mensagem.Data.ToString("ddMMyy");
            registroTransacao.ValorDesconto = mensagem.Valor;
        }
        private static void PreencherJuros(BancoBradescoCob400TransacaoGenial registroTransacao, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Only the first interest message for the remittance counts, and its Valor goes into
            // ValorJurosDia.
            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            
            if (mensagem == null)
                return;

            registroTransacao.ValorJurosDia = mensagem.Valor;
        }
        private void PreencherProtesto(BancoBradescoCob400TransacaoGenial registroTransacao, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagem == null)
                return;

            // A protest message overrides the document's instruction codes: Instrucao1 becomes
            // "06" and Instrucao2 the day count with at least two digits, so 5 becomes "05" and
            // 100 stays "100".
            registroTransacao.Instrucao1 = "06";
            registroTransacao.Instrucao2 = mensagem.DiasAplicar.ToString("00");
        }
        private void PreencherMulta(BancoBradescoCob400TransacaoGenial registroTransacao, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            // Without a fine message the numeric value of TipoMultaEnum.NaoTemMulta is written and
            // PercentualMulta is left unset.
            if (mensagem == null)
            {
                registroTransacao.CodigoMulta = TipoMultaEnum.NaoTemMulta.To<int>().ToString();
            }
            else
            {
                registroTransacao.CodigoMulta = mensagem.CodigoInstrucao;

                // When the instruction code converts to the same int as TipoMultaEnum.Percentual,
                // Percentual is formatted with four decimals, otherwise Valor with two, and
                // RemovaSimbolos is applied in either case.
                var gravaValorComoPercentual = mensagem.CodigoInstrucao.To<int>() == TipoMultaEnum.Percentual.To<int>() ? $"{mensagem.Percentual:N4}".RemovaSimbolos() : $"{mensagem.Valor:N2}".RemovaSimbolos();
                registroTransacao.PercentualMulta = gravaValorComoPercentual;

            }
        }

        /// <summary>
        /// CNPJ maps to "2", CPF to "1" and any other value to "0".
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
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // "0" is sent when the bank issues the boleto or generates the nosso número and the
            // remittance action is "1"; in every other case the document's own number after
            // RemovaSimbolos is sent.
            return ((documento.BancoEmiteBoleto
                          || documento.BancoGeraNossoNumero)
                         && ContaCorrenteCobranca.AcaoRemessa == "1")
                        ? Zero.ToString()
                        : documento.NossoNumero.RemovaSimbolos();
        }


        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Joins type, street, number and complement as "TYPE STREET, NUMBER - COMPLEMENT",
            // each part upper-cased without accents or symbols; a null part becomes empty but its
            // separator stays, so "RUA", "FLORES", "10" and no complement give "RUA FLORES, 10 -"
            // after trimming.
            var enderecoSacado =
                               $"{documento.Sacado?.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}" +
                               $" {documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}" +
                               $", {documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}" +
                               $" - {documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}";

            enderecoSacado = enderecoSacado.Trim();
            enderecoSacado = enderecoSacado.TrimStart();
            return enderecoSacado;
        }


        private BancoBradescoCob400MultiplasTransfGenial ObterRegistroMultiplasTrans(DocumentoCobranca documento)
        {
            // Looks up the document's carteira code in a new layout instance; when nothing
            // matches, TipoOperacao is null.
            var carteiraBradesco = new BancoBradescoCob400LayoutGenial().Carteiras.FirstOrDefault(x => x.Codigo == documento.Carteira);

            var registroMultiplasTrans = new BancoBradescoCob400MultiplasTransfGenial
            {
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                NossoNumero = ObterNossoNumero(documento),
                Carteira = documento.Carteira,
                SequencialRegistro = ObterSequenciaRegistro(),
                TipoOperacao = carteiraBradesco?.Tipo,
                NumeroOperacao = ContaCorrenteCobranca.CodigoConvenio
            };

            return registroMultiplasTrans;
        }

        /// <summary>
        /// Takes address and bank account from the document's own Cedente and ContaCorrenteCedente
        /// rather than ContaCorrenteCobranca, and the nosso número straight from the document
        /// without the ObterNossoNumero rule. It always returns a new record.
        /// </summary>
        private BancoBradescoCob400RegistroSacadorGenial ObterRegistroSacador(DocumentoCobranca documento)
        {
            BancoBradescoCob400RegistroSacadorGenial registroSacador = new BancoBradescoCob400RegistroSacadorGenial
            {
                EnderecoBeneficiario = documento.Cedente.Endereco.EmMaiusculo().RemovaSimbolos().RemoverAcentos(),
                Cep = documento.Cedente.Cep.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = documento.Cedente.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Estado = documento.Cedente.Uf,
                Carteira = documento.Carteira.RemovaSimbolos(),
                Agencia = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0],
                ContaCorrente = documento.ContaCorrenteCedente.NumeroDaConta.Split('-')[0],
                DigitoConta = documento.ContaCorrenteCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                NossoNumero = documento.NossoNumero.RemovaSimbolos(),
                SequencialRegistro = ObterSequenciaRegistro()
            };

            return registroSacador;
        }

        private BancoBradescoCob400TrailerGenial ObterTrailer(List<object> listaDeRegistro)
        {
            // Only the sequence number is filled, and it is the last one handed out.
            var trailer = new BancoBradescoCob400TrailerGenial
            {
                SequencialRegistro = ObterSequenciaRegistro(),
            };

            return trailer;
        }

        /// <summary>
        /// Pre-increment makes the first call return "1", then "2" and so on, as unpadded text.
        /// </summary>
        private string ObterSequenciaRegistro() => (++SequencialRegistroArquivo).ToString();
    }
}
