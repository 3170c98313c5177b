/*
 * Builds the ordered list of records for a collection remittance file: one header, then for each
 * document in ContaCorrenteCobranca.DocumentosCobranca a detail record followed by optional fine,
 * e-mail and extra-discount records, then one trailer. The MultiRecordEngine returned by the
 * override writes these records out. Every record takes its sequence number from one per-instance
 * counter at the moment it is built, so numbering follows construction order. Optional records
 * draw a number only when they are actually produced. The detail record is filled by an
 * initializer and then by a fixed chain of Preencher methods whose order decides which codes end
 * up in Instrucao1 and Instrucao2. All documents share the account's AcaoRemessa as their command,
 * which gates the inclusion and write-off logic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Convenio7
{

    public class RemessaBeldeLorCbr641Convenio7: BaseGerarArquivoRemessaCobranca
    {
        #region Constantes

        /// <summary>
        /// Command value for inclusion: it is compared with AcaoRemessa to zero NossoNumero and
        /// with Comando to allow negativation.
        /// </summary>
        const string AcaoRemessaInclusao = "01";

        /// <summary>
        /// Command value for a write-off request: only with this command does
        /// PreencherBaixaDevolucao act and the detail record get its final instruction rewrite.
        /// </summary>
        const string AcaoRemessaPedidoDeBaixa = "02";

        #endregion

        #region Properties
        /// <summary>
        /// Sequencial do registro no arquivo
        /// </summary>   
        private int SequencialRegistroArquivo { get; set; }

        #endregion

        #region Construtores
        public RemessaBeldeLorCbr641Convenio7()
        {
            this.LayoutBancario = new BeldeLorCbr641Convenio7Layout();
        } 
        #endregion

        #region Métodos Protegidos
        /// <summary>
        /// The types registered here cover every object CrieListaDeRegistros puts in its list;
        /// BeldeLorCbr641Detalhe7 is the detail type built by ObterRegistroDetalhe1.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(
                typeof(BeldeLorCbr641Header),
                typeof(BeldeLorCbr641Detalhe7),
                typeof(BeldeLorCbr641Detalhe5Email),
                typeof(BeldeLorCbr641Detalhe5Multa),
                typeof(BeldeLorCbr641Detalhe5Descontos),
                typeof(BeldeLorCbr641Trailer)
               );
        }

        /// <summary>
        /// The three calls must stay in this order, because each one draws sequence numbers from
        /// the shared counter and the numbers must rise in list order.
        /// </summary>
        protected override System.Collections.IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros  = new List<Object>();

            this.AdicioneHeader(listaDeRegistros);
            this.AdicioneRegistros(listaDeRegistros);
            this.AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        void AdicioneHeader(List<Object> listaDeRegistros)
        {
            var header = this.ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(header);
        }

        void AdicioneRegistros(List<Object> listaDeRegistros)
        {
            // Each document's records are added in the order they are numbered: the detail, then
            // fine, e-mail and discount. An optional builder that returns null consumes no number,
            // so numbering has no gaps. Example: header 1; document A with only an e-mail gives
            // detail 2 and e-mail 3; document B with nothing extra gives detail 4; trailer 5.
            foreach(var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var reg1 = this.ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(reg1);
                var reg5Multa = this.ObterRegistroDetalhe5OpcionalMulta(documento);
                if (reg5Multa != null)
                    listaDeRegistros.Add(reg5Multa);
                var reg5Email = this.ObterRegistroDetalhe5OpcionalEmail(documento);
                if (reg5Email != null)
                    listaDeRegistros.Add(reg5Email);
                var reg5Desconto = this.ObterRegistroDetalhe5OpcionalDesconto(documento);
                if (reg5Desconto != null)
                    listaDeRegistros.Add(reg5Desconto);
            }
        }

        private BeldeLorCbr641Detalhe5Email ObterRegistroDetalhe5OpcionalEmail(DocumentoCobranca documento)
        {
            // Both the flag and a non-empty address are required, and either check failing returns
            // null before the counter is touched.
            if (!documento.BancoEnviaBoletoPorEmail)
                return null;

            if (string.IsNullOrEmpty(documento.Sacado.EnderecoDeEmail))
                return null;

            var email = new BeldeLorCbr641Detalhe5Email()
            {

                EmailPagador = documento.Sacado.EnderecoDeEmail,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            return email;

        }

        private BeldeLorCbr641Detalhe5Multa ObterRegistroDetalhe5OpcionalMulta(DocumentoCobranca documento)
        {
            // Only fine messages whose destination includes the remittance are kept, and the first
            // one of them decides the record's contents.
            List<TipoMensagemEnum> tiposDeMensagens = new List<TipoMensagemEnum>() { TipoMensagemEnum.Multa };
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var regMulta = new BeldeLorCbr641Detalhe5Multa();

            var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            var multa = mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Multa);

            // A fine message that is missing or whose amount to send is zero produces no record. This holds
            // even when DiasParaBaixaDevolucao is set, which makes the days-only branch below
            // unreachable from this path.
            if (multa == null || (multa.CodigoInstrucao == Enums.TipoMultaEnum.ValorFixo.To<int>().ToString() ? multa.Valor : multa.Percentual) == 0)
                return null;

            // Past the early return at least one message exists, so this block always runs. The
            // "9" code is later replaced by the message's CodigoInstrucao, while
            // DiasParaRecebimento stays as set here, zero-padded to three digits (5 gives "005").
            if (documento.DiasParaBaixaDevolucao > 0 || mensagens.Count > 0)
            {
                regMulta.CodigoDaMulta = "9"; // DE2
                if (documento.DiasParaBaixaDevolucao > 0)
                    regMulta.DiasParaRecebimento = documento.DiasParaBaixaDevolucao.ToString("000"); // DE3
            }

            if (mensagens.Count() == 0)
            {
                if (documento.DiasParaBaixaDevolucao <= 0)
                    return null;

                regMulta.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
                return regMulta;
            }

            // Uses the same selection as the zero check: Valor when the instruction code equals
            // TipoMultaEnum.ValorFixo's integer as a string, otherwise Percentual.
            var valorMulta = multa.CodigoInstrucao == Enums.TipoMultaEnum.ValorFixo.To<int>().ToString() ? multa.Valor : multa.Percentual;

            regMulta.CodigoDaMulta = multa.CodigoInstrucao;
            // The ddMMyy format gives a six-character date made of day, month and two-digit year.
            regMulta.DataInicioMulta = multa.Data.ToString("ddMMyy");
            regMulta.ValorDaMulta = valorMulta;
            // The sequence number is drawn last, only once the record is certain to be returned.
            regMulta.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();

            return regMulta;
        }
        private BeldeLorCbr641Detalhe5Descontos ObterRegistroDetalhe5OpcionalDesconto(DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            // Skip(1) drops the first qualifying discount, which PreencherDesconto1 puts in the
            // detail record using the same filter. This record carries the second and third
            // discounts. Example: discounts D1, D2 and D3 put D1 in the detail, D2 as second and
            // D3 as third; a fourth would not be sent. With a single discount, no record is made.
            var mensagens = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();
            if (!mensagens.Any())
                return null;

            // The sequence number is drawn only after at least one extra discount is known to
            // exist.
            var regDesconto = new BeldeLorCbr641Detalhe5Descontos()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            // After the Any check this is never null. ValorSegundoDesconto starts from the
            // record's initial value and has this amount added to it.
            var primeiraMensagem = mensagens.FirstOrDefault();
            if (primeiraMensagem != null)
            {
                regDesconto.DataLimiteSegundoDesconto = primeiraMensagem.Data.ToString("ddMMyy");
                regDesconto.ValorSegundoDesconto += primeiraMensagem.Valor;
            }

            // With exactly two discounts overall, the third-discount fields keep whatever the
            // record initializes them to.
            var segundaMensagem = mensagens.Skip(1).FirstOrDefault();
            if (segundaMensagem == null)
                return regDesconto;

            regDesconto.DataLimiteTerceiroDesconto = segundaMensagem.Data.ToString("ddMMyy");
            regDesconto.ValorTerceiroDesconto = segundaMensagem.Valor;
            return regDesconto;
        }

        /// <summary>
        /// Builds one document's main detail record, then applies the Preencher steps in a fixed
        /// order, where later steps may overwrite instruction codes set by earlier ones.
        /// </summary>
        private BeldeLorCbr641Detalhe7 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            BeldeLorCbr641Detalhe7 registro;
            // The sequence number is drawn inside this initializer, so a document's detail is
            // numbered before its optional records. Agency and account keep only the text before
            // the first hyphen ("1234-5" gives "1234"), since check digits come from separate
            // fields. Null instruction codes become empty strings, which the later IsNullOrEmpty
            // and TrimStart checks rely on. AgenciaCobradora is null when AgenciaCedente is null,
            // and VariacaoCarteira defaults to "0".
            BeldeLorCbr641Detalhe7 registroDetalhe1 = new BeldeLorCbr641Detalhe7
            {
                // Info Empresa:
                //Identificação TIPO de INSCRIÇÃO DA EMPRESA
                EmpresaTipoInscricao = ObterTipoDeInscricao(this.ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                EmpresaInscricao = this.ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos(),
                Banco = this.ContaCorrenteCobranca.Banco,
                Agencia = this.ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                AgenciaDigito = this.ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                Conta = this.ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDigito = this.ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),



                //Informações de Título 
                Aceite = documento.Aceito,
                Carteira = documento.Carteira,
                TipoCarteira = ObterTipoDeCarteira(documento),
                Instrucao1 = documento.CodigoInstrucao1 ?? "",
                Instrucao2 = documento.CodigoInstrucao2 ?? "",
                SeuNumero = documento.NumeroControle,
                NossoNumero = documento.NossoNumero.RemovaSimbolos(),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDocumento = documento.NumeroDocumento,
                ValorDoTitulo = documento.ValorDocumento,


                //Informações do Favorecido
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.RemoverAcentos().RemovaSimbolos().ToUpper(),
                Endereco = ObterEnderecoDoSacado(documento).ToUpper(),
                Bairro = documento.Sacado.BairroDoFavorecido.RemoverAcentos().RemovaSimbolos().ToUpper(),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                Cidade = documento.Sacado.Cidade.RemoverAcentos().RemovaSimbolos().ToUpper(),
                Estado = documento.Sacado.Uf.RemoverAcentos().RemovaSimbolos().ToUpper(),
                DiasProtestoDevolucao = documento.DiasProtesto.ToString(),
                Especie = documento.TipoDocumento,
                SequencialArquivo = this.ObterSequencialRegistroNoArquivo().ToString(),
                NumeroConvenio = this.ContaCorrenteCobranca.CodigoConvenio,
                ValorAbatimento = documento.ValorAbatimento,
                AgenciaCobradora = documento.AgenciaCedente?.Split('-')[0],
                Comando = this.ContaCorrenteCobranca.AcaoRemessa,
                VariacaoCarteira = this.ContaCorrenteCobranca.OutrasInformacoes1 ?? "0"
            };


            registro = registroDetalhe1;
            // On an inclusion where the bank generates the number or issues the boleto, "00" is
            // sent in place of the document's own number.
            if ((documento.BancoGeraNossoNumero || documento.BancoEmiteBoleto) && this.ContaCorrenteCobranca.AcaoRemessa == AcaoRemessaInclusao)
            {
                registro.NossoNumero = 0.ToString("00");
            }

            // Order matters here. PreencherJuros may put "62" in Instrucao1 on command "61".
            // PreencherProtesto then either replaces Instrucao1 with "06" or clears an existing 6
            // code. PreencherNegativacao runs last and overrides both with "88" on inclusion.
            this.PreencherDesconto1(registro, documento);
            this.PreencherJuros(registro, documento);
            this.PreencherSacadorAvalista(registro, documento);
            this.PreencherProtesto(registro, documento);
            // Captured right before PreencherBaixaDevolucao so the final step can tell whether
            // that method set Instrucao2.
            var instrucao2AntesDaBaixa = registro.Instrucao2;
            this.PreencherBaixaDevolucao(registro, documento);
            PreencherNegativacao(registro, documento);

            // On a write-off request Instrucao1 is cleared and Instrucao2 becomes "44", unless
            // PreencherBaixaDevolucao set a write-off code, which is kept.
            if (registro.Comando != AcaoRemessaPedidoDeBaixa)
                return registro;

            registro.Instrucao1 = String.Empty;
            // Example: an empty Instrucao2 with CodigoBaixaDevolucao 2 becomes "42" in
            // PreencherBaixaDevolucao and is kept here. An Instrucao2 already holding "62" is left
            // alone by that method, so it becomes "44" here.
            registro.Instrucao2 = registro.Instrucao2 != instrucao2AntesDaBaixa ? registro.Instrucao2 : "44"; // SOLICITAÇÃO BAIXA. POR CREDITO EM C/C
            return registro;
            
        }

        /// <summary>
        /// Takes only the first discount message aimed at the remittance; any further ones go to
        /// the type-5 discount record.
        /// </summary>
        private void PreencherDesconto1(BeldeLorCbr641Detalhe7 registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var mensagem = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
            if (mensagem == null)
                return;

            // CodigoInstrucao is converted to int to compare with the enum's integer. For the
            // per-calendar-day discount the date field is six '7' characters; otherwise it is the
            // message date as ddMMyy. The amount is Valor in both branches.
            if (mensagem.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DataLimiteDesconto = string.Empty.PadLeft(6, '7');
                registroDetalhe1.ValorDesconto = mensagem.Valor;
            }
            else
            {
                registroDetalhe1.DataLimiteDesconto = mensagem.Data.ToString("ddMMyy");
                registroDetalhe1.ValorDesconto = mensagem.Valor;
            }
        }

        private void PreencherProtesto(BeldeLorCbr641Detalhe7 registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            
            if (mensagem == null)
            {
                // With no protest message, an Instrucao1 equal to 6 after stripping leading zeros
                // ("06" or "6") is cleared. Other codes such as "62" survive, and the days become
                // "00".
                registroDetalhe1.Instrucao1 = registroDetalhe1.Instrucao1.TrimStart('0').Equals("06".TrimStart('0')) ? String.Empty : registroDetalhe1.Instrucao1;
                registroDetalhe1.DiasProtestoDevolucao = 0.ToString("00");
            }
            else
            {
                registroDetalhe1.Instrucao1 = "06"; // INCLUI PROTESTO
                // DiasAplicar is written without zero padding, unlike the "00" in the other
                // branch.
                registroDetalhe1.DiasProtestoDevolucao = mensagem.DiasAplicar.ToString();
            }

        }

        private void PreencherNegativacao(BeldeLorCbr641Detalhe7 registroDetalhe1, DocumentoCobranca documento)
        {
            // Acts only for documents marked Negativar under the inclusion command. It runs after
            // PreencherProtesto, so "88" and the two-digit days (5 gives "05") replace any protest
            // setting.
            if (documento.ProtestoNegativacao != TipoProtestoNegativacaoEnum.Negativar || registroDetalhe1.Comando != AcaoRemessaInclusao)
                return;

            registroDetalhe1.Instrucao1 = "88";
            registroDetalhe1.DiasProtestoDevolucao = documento.DiasProtesto.ToString("00");
        }

        private void PreencherBaixaDevolucao(BeldeLorCbr641Detalhe7 registroDetalhe1, DocumentoCobranca documento)
        {
            // Acts only on a write-off command with an informed code, and never overwrites an
            // Instrucao2 that is already filled.
            if (documento.CodigoBaixaDevolucao == CodigoDeBaixaNoRetornoEnum.NaoInformado.To<int>() || registroDetalhe1.Comando != AcaoRemessaPedidoDeBaixa)
                return;

            if (String.IsNullOrEmpty(registroDetalhe1.Instrucao2))
            {
                // Code 1 maps to "44", and any other informed code maps to "42".
                registroDetalhe1.Instrucao2 = documento.CodigoBaixaDevolucao == 1 ? "44" : "42"; // SOLICITAÇÃO BAIXA. POR CREDITO EM C/C : 42 - SOLICITAÇÃO BAIXA. POR DEVOLUÇÃO NA DATA PREVISTA NA INSTRUÇÃO 06.
            }
        }

        /// <summary>
        /// Joins type, street, number and complement as "type street, number - complement", so
        /// "RUA", "A", "10" and "B" give "RUA A, 10 - B". It then trims outer spaces and strips
        /// accents; the caller does the uppercasing.
        /// </summary>
        private static string ObterEnderecoDoSacado(DocumentoCobranca documento)
        {
            var tipoEndereco = documento.Sacado.TipoDeEndereco.RemovaSimbolos();
            var endereco = documento.Sacado.Endereco.RemovaSimbolos();
            var numeroEndereco = documento.Sacado.NumeroDoEndereco.RemovaSimbolos();
            var complemento = documento.Sacado.ComplementoDoEndereco.RemovaSimbolos();

            var enderecoComposto = $"{tipoEndereco} {endereco}, {numeroEndereco} - {complemento}";
            return enderecoComposto.Trim().RemoverAcentos();
        }

        private void PreencherJuros(BeldeLorCbr641Detalhe7 registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem == null)
                return;

            // On command "61" the interest instruction goes into the first free slot: Instrucao1
            // if it is empty or "61", otherwise Instrucao2 if it is empty. If both hold other
            // codes no instruction is added, but ValorJurosDia is still set.
            if (registroDetalhe1.Comando == "61") // Alteração de outros dados
            {
                if (string.IsNullOrEmpty(registroDetalhe1.Instrucao1) || registroDetalhe1.Instrucao1 == "61")
                {
                    registroDetalhe1.Instrucao1 = "62"; //ALTERA VALOR JUROS
                }
                else if (string.IsNullOrEmpty(registroDetalhe1.Instrucao2))
                {
                    registroDetalhe1.Instrucao2 = "62"; //ALTERA TAXA JUROS
                }

            }
            registroDetalhe1.ValorJurosDia = mensagem.Valor;
        }

        private string ObterTipoDeCarteira(DocumentoCobranca documento)
        {
            // A portfolio type is sent only for non-Normal modalities on carteira "11" or "17";
            // every other combination returns an empty string.
            if (ContaCorrenteCobranca.ModalidadeDeCobranca == ModalidadeDeBoletoEnum.Normal)
                return string.Empty;

            var carteiras = new List<string> { "11", "17" };

            if (!carteiras.Contains(documento.Carteira))
                return string.Empty;

            switch (ContaCorrenteCobranca.ModalidadeDeCobranca)
            {
                case ModalidadeDeBoletoEnum.Descontado:
                    return "04DSC";
                case ModalidadeDeBoletoEnum.Vinculado:
                    return "02VIN";
                default:
                    return String.Empty;
            }

        }

        private void PreencherSacadorAvalista(BeldeLorCbr641Detalhe7 registroDetalhe7, DocumentoCobranca documento)
        {
            // Without a name nothing is written. Every branch that does write sets the indicator
            // to "A".
            if (String.IsNullOrEmpty(documento.SacadorAvalista.Nome))
                return;

            if (documento.SacadorAvalista.TipoDeInscricao == EnumTipoDeInscricaoGenerico.NaoInformado)
            {
                registroDetalhe7.SacadorAvalistaEComplemento = documento.SacadorAvalista.Nome.RemoverAcentos().ToUpper();
                registroDetalhe7.IndicaMensagemOuSacadorAvalista = "A";
            }
            else
            {
                string SacadorAvalistaEComplemento;

                if (documento.SacadorAvalista.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf)
                {
                    registroDetalhe7.IndicaMensagemOuSacadorAvalista = "A";

                    // The name is padded or cut to exactly 25 characters, so with an 11-digit CPF
                    // the field is 25 + 4 + 11 = 40 characters.
                    SacadorAvalistaEComplemento = documento.SacadorAvalista.Nome.PadRight(25, ' ').Substring(0, 25);
                    SacadorAvalistaEComplemento += " CPF" + documento.SacadorAvalista.CnpjCpf.RemovaSimbolos();
                    registroDetalhe7.SacadorAvalistaEComplemento = SacadorAvalistaEComplemento.RemoverAcentos().ToUpper();
                }
                else
                {

                    registroDetalhe7.IndicaMensagemOuSacadorAvalista = "A";

                    // Any inscription type other than NaoInformado and CPF takes this branch. Here
                    // the name is 21 characters, and " CNPJ" plus 14 digits also totals 40.
                    SacadorAvalistaEComplemento = documento.SacadorAvalista.Nome.PadRight(21, ' ').Substring(0, 21);
                    SacadorAvalistaEComplemento += " CNPJ" + documento.SacadorAvalista.CnpjCpf.RemovaSimbolos();
                    registroDetalhe7.SacadorAvalistaEComplemento = SacadorAvalistaEComplemento.RemoverAcentos().ToUpper();
                }
            }

        }

        void AdicioneTrailler(List<Object> listaDeRegistros)
        {
            var trailler = this.ObterTrailer();
            listaDeRegistros.Add(trailler);
        }

        /// <summary>
        /// Draws the last sequence number, so on a fresh instance it equals the total record count
        /// including the trailer itself.
        /// </summary>
        private BeldeLorCbr641Trailer ObterTrailer()
        {
            var trailler = new BeldeLorCbr641Trailer()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };

            return trailler;
        }

        private BeldeLorCbr641Header ObterRegistroHeaderArquivo()
        {
            // Operacao and TipoDeServico both come from EnumTipoDeArquivo.Remessa's integer, the
            // latter zero-padded to two digits, and DataGeracao is today's date. As the first
            // record built on a fresh instance, the header gets sequence 1.
            var header = new BeldeLorCbr641Header()
            {
                Banco = "001",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                TipoDeServico = EnumTipoDeArquivo.Remessa.To<int>().ToString("00"),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                Agencia = this.ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                AgenciaDigito = this.ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                Conta = this.ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDigito = this.ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = this.ContaCorrenteCobranca.Cedente.Nome.RemoverAcentos().RemovaSimbolos().ToUpper(),
                NomeDoBanco = "BELDELOR S.A",
                SequencialArquivo = this.ObterSequencialRegistroNoArquivo().ToString(),
                NumeroRemessa = this.ContaCorrenteCobranca.NumeroRemessa.ToString(),
                Convenio = this.ContaCorrenteCobranca.CodigoConvenio
            };

            return header;
        }

        /// <summary>
        /// Pre-increment, so the first call returns 1. Every record builder shares this one
        /// per-instance counter.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            return ++this.SequencialRegistroArquivo;
        }

        /// <summary>
        /// CNPJ maps to "2", CPF to "1" and any other value to "0". Both the company and the payer
        /// use this mapping.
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

        #endregion

    }
}
