/*
 * Builds a CNAB 400 collection remittance for bank code 600 by turning the account's collection
 * documents into an ordered list of fixed-layout records, which a FileHelpers MultiRecordEngine
 * then writes. CrieListaDeRegistros emits a header first. For each document it emits a transaction
 * record, optionally followed by a drawer, a message and an invoice record, and it ends with a
 * trailer. Every record takes its sequence number from the one counter SequencialRegistroArquivo
 * at the moment it is built. Build order and list order are the same, so the numbers rise through
 * the file. The counter is only ever incremented, so numbering starts at 1 only on a fresh
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoLuso.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoLuso.Cnab400
{
    internal class RemessaBancoLusoCob400 : BaseGerarArquivoRemessaCobranca
    {
       
        #region ** Propriedades **
        /// <summary>
        /// Shared record counter for the whole file. It starts at 0, so the first
        /// ObterSequenciaRegistro call (the header) yields "1". Each later record reads it through
        /// that method only.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        #endregion

        #region ** Constantes **
        /// <summary>
        /// Written as the string "0" where the layout wants a zero: NossoNumero when the number is
        /// not sent, and Moeda when the account has no value.
        /// </summary>
        private const int Zero = 0;
        #endregion

        #region ** Construtor **
        public RemessaBancoLusoCob400()
        {
            // Sets the inherited layout to this bank's CNAB 400 layout when the object is created,
            // before any generation method runs.
            LayoutBancario = new BancoLusoCob400Layout();
        }
        #endregion

        #region ** Métodos **
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine must know every record class that CrieListaDeRegistros can put in the
            // list, including the optional drawer, message and invoice records.
            return new MultiRecordEngine(
                typeof(BancoLusoCob400Header),
                typeof(BancoLusoCob400RegistroNFE),
                typeof(BancoLusoCob400RegistroTransacao),
                typeof(BancoLusoCob400RegistroMensagem),
                typeof(BancoLusoCob400RegistroSacador),
                typeof(BancoLusoCob400Trailer));
        }
       
        protected override IEnumerable CrieListaDeRegistros()
        {
            // The order of the three calls fixes the sequence numbers. The header is built first
            // and gets 1, and the trailer is built last, so its number equals the total record
            // count.
            var listaDeRegistros = new List<object>();
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailer(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var header = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(header);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Per document the records are built and added as transaction, drawer, message,
            // invoice. The optional builders return null before taking a number, so skipped
            // records leave no gaps. Example with two documents, the first with a guarantor and
            // the second with a message: header 1, transaction 2, drawer 3, transaction 4, message
            // 5, trailer 6.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroTransacao = ObterRegistroTransacao(documento);
                listaDeRegistros.Add(registroTransacao);

                var registroSacador = ObterRegistroSacador(documento);
                if (registroSacador != null)
                    listaDeRegistros.Add(registroSacador);

                var registroMensagem = ObterRegistroMensagem(documento);
                if (registroMensagem != null)
                    listaDeRegistros.Add(registroMensagem);

                var registroNotaFiscalEletronica = ObterRegistroNotaFiscalEletronica(documento);
                if (registroNotaFiscalEletronica != null)
                    listaDeRegistros.Add(registroNotaFiscalEletronica);
            }
        }

        private void AdicioneTrailer(List<object> listaDeRegistros)
        {
            // The trailer takes the next counter value, so its sequence number is the number of
            // records in the file, itself included.
            var trailer = ObterTrailer(listaDeRegistros);
            listaDeRegistros.Add(trailer);
        }

        private BancoLusoCob400Header ObterRegistroHeaderArquivo()
        {
#pragma warning disable CS0618 // 'StringExtentions.RemoverAcentos(string)' is obsolete: 'Utilize o método RemoverCaracteresEspeciais'
#pragma warning disable CS0618 // 'StringExtentions.RemoverAcentos(string)' is obsolete: 'Utilize o método RemoverCaracteresEspeciais'
#pragma warning disable CS0618 // 'StringExtentions.RemoverAcentos(string)' is obsolete: 'Utilize o método RemoverCaracteresEspeciais'
            // Header values are fixed literals except three. The company code has its spaces
            // removed, the company name is upper-cased and stripped of accents and symbols, and
            // the recording date is today's local date.
            var header = new BancoLusoCob400Header
            {
                CodigoServico = "01",
                LiteralServico = "COBRANCA",
                CodigoRegistro = "0",
                CodigoRemessa = "1",
                LiteralRemessa = "REMESSA",
                CodigoEmpresa = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos(),
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoBanco = "600",
                NomeBanco = "Banco Luso Brasileiro S.A.".RemoverAcentos().EmMaiusculo(),
                DataGravacao = DateTime.Today,
                NumeroSequencial = ObterSequenciaRegistro()
            };
            return header;
        }
#pragma warning restore CS0618 // 'StringExtentions.RemoverAcentos(string)' is obsolete: 'Utilize o método RemoverCaracteresEspeciais'
#pragma warning restore CS0618 // 'StringExtentions.RemoverAcentos(string)' is obsolete: 'Utilize o método RemoverCaracteresEspeciais'
#pragma warning restore CS0618 // 'StringExtentions.RemoverAcentos(string)' is obsolete: 'Utilize o método RemoverCaracteresEspeciais'

        /// <summary>
        /// A message record is produced only when the company itself emits the slip and there is at
        /// least one fine, interest, protest or other message aimed at the remittance. Each of the
        /// four slots takes the first message of its type.
        /// </summary>
        private object ObterRegistroMensagem(DocumentoCobranca documento)
        {
            if (documento.BancoEmiteBoleto)
                return null;
            var tipoDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto, TipoMensagemEnum.Outras };
            var destinoMensagem = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Keeps only fine, interest, protest and other messages addressed to the remittance.
            // Discount messages are read separately by PreencherDesconto1 and never reach this
            // record.
            var mensagens = documento.Mensagens.Where(x => tipoDeMensagens.Contains(x.TipoEnum) && destinoMensagem.Contains(x.DestinoEnum))
                                               .ToList();

            if (!mensagens.Any())
                return null;

            // The sequence number is taken only after the empty case has returned null, so no
            // number is consumed for a record that is not written.
            var remessaRegistroMensagem = new BancoLusoCob400RegistroMensagem
            {
                NumeroSequencial = ObterSequenciaRegistro()
            };

#pragma warning disable CS0618 // 'StringExtentions.RemoverAcentos(string)' is obsolete: 'Utilize o método RemoverCaracteresEspeciais'
            // Each slot is upper-cased and has HTML tags removed. A type with no message leaves
            // its slot unset. Example: messages of type Juros and Outras fill Mensagem2 and
            // Mensagem4, while Mensagem1 and Mensagem3 stay empty.
            var mensagemMulta = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagem.Contains(x.DestinoEnum));
            if (mensagemMulta != null)
                remessaRegistroMensagem.Mensagem1 = mensagemMulta.Descricao.EmMaiusculo().RemoverTagHtml();

            var mensagemJuros = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagem.Contains(x.DestinoEnum));
            if (mensagemJuros != null)
                remessaRegistroMensagem.Mensagem2 = mensagemJuros.Descricao.EmMaiusculo().RemoverTagHtml();

            var mensagemProtesto = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagem.Contains(x.DestinoEnum));
            if (mensagemProtesto != null)
                remessaRegistroMensagem.Mensagem3 = mensagemProtesto.Descricao.EmMaiusculo().RemoverTagHtml();

            var mensagemOutras = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagem.Contains(x.DestinoEnum));
            if (mensagemOutras != null)
                remessaRegistroMensagem.Mensagem4 = mensagemOutras.Descricao.EmMaiusculo().RemoverTagHtml();
#pragma warning restore CS0618 // 'StringExtentions.RemoverAcentos(string)' is obsolete: 'Utilize o método RemoverCaracteresEspeciais'

            return remessaRegistroMensagem;
        }

        /// <summary>
        /// Written only when the document asks for it and has at least one invoice. The first
        /// invoice supplies number, value, emission date (ddMMyyyy) and access key. The second and
        /// third supply only their numbers, and any invoice after the third is ignored.
        /// </summary>
        private object ObterRegistroNotaFiscalEletronica(DocumentoCobranca documento)
        {
            if (!documento.GerarRegistroNotaFiscalNaRemessa)
                return null;

            var notaFiscal = documento.NotasFiscais.FirstOrDefault();
            if (notaFiscal == null)
                return null;

            var remessaRegistroNFE = new BancoLusoCob400RegistroNFE
            {
                CodigoRegistro = "4",
                NumeroSequencial = ObterSequenciaRegistro(),
                NotaFiscal1 = notaFiscal.Numero,
                ValorNotaFiscal1 = notaFiscal.ValorNota.ToString(),
                DataEmissaoNota1 = notaFiscal.DataEmissao.ConverteDataParaString("ddMMyyyy"),
                ChaveAcessoNota1 = notaFiscal.Chave
            };

            var notaFiscal2 = documento.NotasFiscais.Skip(1).FirstOrDefault();
            if (notaFiscal2 == null)
                return remessaRegistroNFE;

            remessaRegistroNFE.NotaFiscal2 = notaFiscal2.Numero;

            var notaFiscal3 = documento.NotasFiscais.Skip(2).FirstOrDefault();
            if (notaFiscal3 == null)
                return remessaRegistroNFE;

            remessaRegistroNFE.NotaFiscal3 = notaFiscal3.Numero;

            return remessaRegistroNFE;
        }

        private BancoLusoCob400RegistroTransacao ObterRegistroTransacao(DocumentoCobranca documento)
        {
#pragma warning disable CS0618 // 'StringExtentions.RemoverAcentos(string)' is obsolete: 'Utilize o método RemoverCaracteresEspeciais'
            // The payer (Sacado) is dereferenced without a null check, so every document must have
            // one. Only its optional text fields are guarded with ?. and may come out null.
            var remessaRegistroTransacao = new BancoLusoCob400RegistroTransacao
            {
                CodigoEmpresa = documento.CodigoConvenio.RemovaEspacos(),
                Aceite = documento.Aceito,
                IdentificaoInscricaoEmpresa = ObterTipoDeInscricaoEmpresOuSacado(documento),
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                SeuNumero = documento.NumeroDocumento.SomenteNumeros(),
                NossoNumero = ObterNossoNumero(documento),
                DataEmissao = documento.DataDocumento.ConverteDataParaString("ddMMyy"),
                DataVencimento = documento.DataVencimento.ConverteDataParaString("ddMMyy"),
                ValorDoTitulo = documento.ValorDocumento,
                IdentificacaoInscricaoSacado = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                NumeroInscricaoSacado = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomeSacado = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Logradouro = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep?.EmMaiusculo().RemovaSimbolos(),
                Bairro = documento.Sacado.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = documento.Sacado.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Estado = documento.Sacado.Uf?.EmMaiusculo(),
                Especie = documento.TipoDocumento,
                NumeroSequencial = ObterSequenciaRegistro(),
                Abatimento = documento.ValorAbatimento,
                Carteira = documento.Carteira,
                CodigoBanco = "600",
                Moeda = ContaCorrenteCobranca.OutrasInformacoes2 ?? Zero.ToString(),
                UsoDaEmpresa = documento.NumeroControle
            };
#pragma warning restore CS0618 // 'StringExtentions.RemoverAcentos(string)' is obsolete: 'Utilize o método RemoverCaracteresEspeciais'

            // Set after the initializer because it depends on IdentificaoInscricaoEmpresa, which
            // is computed inside that same initializer.
            remessaRegistroTransacao.NumeroInscricaoEmpresa = ObterNumeroInscricaoCedenteOuSacado(documento, remessaRegistroTransacao.IdentificaoInscricaoEmpresa);

            PreencherDesconto1(remessaRegistroTransacao, documento);
            PreencherMulta(remessaRegistroTransacao, documento);
            PreencherJuros(remessaRegistroTransacao, documento);
            // PreencherProtesto reads Instrucao1 and Instrucao2, so any step that fills those
            // instructions must run before it.
            PreencherProtesto(remessaRegistroTransacao, documento);
            PreencherSacadorAvalista(remessaRegistroTransacao, documento);

            return remessaRegistroTransacao;
        }

        /// <summary>
        /// Uses the first discount message addressed to the remittance, writing its date as ddMMyy
        /// and its value. With no such message, the discount fields are left as they are.
        /// </summary>
        private void PreencherDesconto1(BancoLusoCob400RegistroTransacao registroTransacao, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var desconto = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
            if (desconto == null)
                return;

            registroTransacao.DataDesconto = desconto.Data.ToString("ddMMyy");
            registroTransacao.ValorDesconto = desconto.Valor;
        }

        /// <summary>
        /// With no fine message, CodigoMulta becomes the integer value of NaoTemMulta as text.
        /// Otherwise the code is the message's CodigoInstrucao.
        /// </summary>
        private void PreencherMulta(BancoLusoCob400RegistroTransacao registroTransacao, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var multa = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (multa == null)
            {
                registroTransacao.CodigoMulta = TipoMultaEnum.NaoTemMulta.To<int>().ToString();
            }
            else
            {
                registroTransacao.CodigoMulta = multa.CodigoInstrucao;
                // The rate is chosen by comparing the instruction code, read as an int, with the
                // Percentual enum value. When they match, Percentual is formatted with four
                // decimals ("N4"). Otherwise Valor is formatted with two ("N2"), for example 12.5
                // becomes 12.50 with the culture's separators. In both cases the result then goes
                // through RemovaSimbolos.
                registroTransacao.ValorOuTaxaDeMulta = multa.CodigoInstrucao.To<int>() == TipoMultaEnum.Percentual.To<int>()
                                                           ? multa.Percentual.ToString("N4").RemovaSimbolos()
                                                           : multa.Valor.ToString("N2").RemovaSimbolos();
                // The day count is zero-padded to two digits: 5 becomes "05".
                registroTransacao.DiasParaAplicarMulta = multa.DiasAplicar.ToString("00");
            }
        }

        /// <summary>
        /// Only the interest message's Valor is copied into JurosDia. With no interest message
        /// addressed to the remittance, the field is untouched.
        /// </summary>
        private void PreencherJuros(BancoLusoCob400RegistroTransacao registroTransacao, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var juro = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (juro == null)
                return;
            
            registroTransacao.JurosDia = juro.Valor;
        }

        private void PreencherProtesto(BancoLusoCob400RegistroTransacao registroTransacao, DocumentoCobranca documento)
        {
            const string codigoProtesto = "94";
            const string baixaAutomatica = "10";
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // "10" (automatic write-off) and "94" (protest) are the two codes this method writes.
            // When Instrucao1 already holds either one, no second instruction is added.
            var instrucoesValidas = new List<string> { baixaAutomatica, codigoProtesto }; 

            var protesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            // Without a protest message, "10" goes into Instrucao1 if it is empty. Otherwise it
            // goes into Instrucao2, but only if that slot is empty and Instrucao1 holds neither
            // code. When both slots are taken, nothing is written.
            if (protesto == null)
            {
                if (string.IsNullOrEmpty(registroTransacao.Instrucao1))
                {
                    registroTransacao.Instrucao1 = baixaAutomatica;
                }
                else if (string.IsNullOrEmpty(registroTransacao.Instrucao2) && !instrucoesValidas.Contains(registroTransacao.Instrucao1))
                {
                    registroTransacao.Instrucao2 = baixaAutomatica;
                }
            }
            else
            {
                // Same placement rule with "94". Example: Instrucao1 already "10" means no "94" is
                // written, yet DiasParaProtesto is still set from the message.
                if (string.IsNullOrEmpty(registroTransacao.Instrucao1))
                {
                    registroTransacao.Instrucao1 = codigoProtesto;
                }
                else if (string.IsNullOrEmpty(registroTransacao.Instrucao2) && !instrucoesValidas.Contains(registroTransacao.Instrucao1))
                {
                    registroTransacao.Instrucao2 = codigoProtesto;
                }

                // Protest days are zero-padded to two digits, so 3 becomes "03".
                registroTransacao.DiasParaProtesto = protesto.DiasAplicar.ToString("00");
            }
        }

        private void PreencherSacadorAvalista(BancoLusoCob400RegistroTransacao registroTransacao, DocumentoCobranca documento)
        {
            // Without a guarantor name the field is left untouched, even when the guarantor has a
            // CNPJ/CPF that drives the drawer record and the inscription type.
            if (documento.SacadorAvalista?.Nome == null)
                return;
#pragma warning disable CS0618 // 'StringExtentions.RemoverAcentos(string)' is obsolete: 'Utilize o método RemoverCaracteresEspeciais'
            registroTransacao.SacadorOuAvalista = documento.SacadorAvalista?.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
#pragma warning restore CS0618 // 'StringExtentions.RemoverAcentos(string)' is obsolete: 'Utilize o método RemoverCaracteresEspeciais'
        }

        /// <summary>
        /// Maps CNPJ to "2" and CPF to "1". Any other inscription type falls through to "0".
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

        /// <summary>
        /// With no guarantor document number, the type comes from the cedente via the one-digit
        /// mapping ("1", "2" or "0"). With one, guarantor codes are used instead: "04" for CNPJ,
        /// "03" for CPF, otherwise "0".
        /// </summary>
        private string ObterTipoDeInscricaoEmpresOuSacado(DocumentoCobranca documento)
        {
            var sacadorAvalista = documento.SacadorAvalista?.TipoDeInscricao;
            var cnpjCpf = documento.SacadorAvalista?.CnpjCpf;
            if (string.IsNullOrEmpty(cnpjCpf))
                return ObterTipoDeInscricao(documento.Cedente.TipoDeInscricao);

            switch (sacadorAvalista)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "04";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "03";
            }

            return "0";
        }

        /// <summary>
        /// Receives the type chosen above. "03" and "04" select the guarantor's document number.
        /// Every other value, empty or null included, selects the cedente's. SacadorAvalista is
        /// dereferenced without a check, which holds here because "03"/"04" are returned only when
        /// its CnpjCpf is non-empty.
        /// </summary>
        private string ObterNumeroInscricaoCedenteOuSacado(DocumentoCobranca documentoCobranca, string tipoInscricao)
        {
            if (string.IsNullOrEmpty(tipoInscricao))
                return documentoCobranca.Cedente.CnpjCpf?.RemovaSimbolos();

            switch (tipoInscricao)
            {
                case "03":
                case "04":
                    return documentoCobranca.SacadorAvalista.CnpjCpf?.RemovaSimbolos();
            }

            return documentoCobranca.Cedente.CnpjCpf?.RemovaSimbolos();
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // Evaluates to "0" exactly when the bank emits the slip or generates the number, and
            // the account action is "1". Examples: bank emits with action "1" gives "0". The
            // company emits and numbers with action "1" gives the document's NossoNumero with
            // symbols removed. Any action other than "1" also gives the document's number.
            return !((!documento.BancoEmiteBoleto && !documento.BancoGeraNossoNumero) || ContaCorrenteCobranca.AcaoRemessa != "1")
                       ? Zero.ToString()
                       : documento.NossoNumero.RemovaSimbolos();
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
#pragma warning disable CS0618 // 'ExtensoesDeString.EmMaiusculo(string)' is obsolete: 'Utilize o construtor sem parametros'
#pragma warning disable CS0618 // 'StringExtentions.RemoverAcentos(string)' is obsolete: 'Utilize o método RemoverCaracteresEspeciais'
            // Joins type, street, number and complement with fixed separators. string.Concat
            // treats null parts as empty, so the separators stay when parts are missing. Example:
            // type "RUA", street "A", number "10", no complement gives "RUA A, 10 -" after
            // trimming.
            var enderecoEnvio = new string[7];
            enderecoEnvio[0] = documento.Sacado?.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            enderecoEnvio[1] = " ";
            enderecoEnvio[2] = documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            enderecoEnvio[3] = ", ";
            enderecoEnvio[4] = documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            enderecoEnvio[5] = " - ";
            enderecoEnvio[6] = documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();

            var enderecos = string.Concat(enderecoEnvio).Trim();
            enderecos = enderecos.TrimStart();
            return  enderecos;
#pragma warning restore CS0618 // 'StringExtentions.RemoverAcentos(string)' is obsolete: 'Utilize o método RemoverCaracteresEspeciais'
#pragma warning restore CS0618 // 'ExtensoesDeString.EmMaiusculo(string)' is obsolete: 'Utilize o construtor sem parametros'
        }

        private BancoLusoCob400RegistroSacador ObterRegistroSacador(DocumentoCobranca documento)
        {
            // A drawer record exists only when the guarantor has a CNPJ/CPF, the same test that
            // makes ObterTipoDeInscricaoEmpresOuSacado return "03"/"04".
            if (string.IsNullOrEmpty(documento.SacadorAvalista?.CnpjCpf))
                return null;

#pragma warning disable CS0618 // 'StringExtentions.RemoverAcentos(string)' is obsolete: 'Utilize o método RemoverCaracteresEspeciais'
            var registrosacador = new BancoLusoCob400RegistroSacador
            {
                CodigoInscricao = ObterTipoDeInscricao(documento.SacadorAvalista.TipoDeInscricao),
                NumeroInscricao = documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos(),
                Logradouro = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep?.RemoverAcentos().RemovaSimbolos(),
                Bairro = documento.Sacado.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = documento.Sacado.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Estado = documento.Sacado.Uf?.EmMaiusculo(),
                NumeroSequencial = ObterSequenciaRegistro(),
            };
#pragma warning restore CS0618 // 'StringExtentions.RemoverAcentos(string)' is obsolete: 'Utilize o método RemoverCaracteresEspeciais'

            return registrosacador;
        }

        private BancoLusoCob400Trailer ObterTrailer(List<object> listaDeRegistro)
        {
            var registroTrailer = new BancoLusoCob400Trailer
            {
                NumeroSequencial = ObterSequenciaRegistro()
            };
            return registroTrailer;
        }

        private string ObterSequenciaRegistro()
        {
            // Pre-increment, so the counter is updated before it is read. Successive calls return
            // "1", "2", "3" and so on as plain decimal text with no padding.
            return (++SequencialRegistroArquivo).ToString();
        }
        #endregion
    }
}
