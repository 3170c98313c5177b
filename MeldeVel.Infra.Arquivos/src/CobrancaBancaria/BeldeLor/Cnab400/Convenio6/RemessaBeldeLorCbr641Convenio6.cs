/*
 * Builds the ordered list of records for a fixed-layout collection file whose header is marked
 * "REMESSA" and "COBRANCA", and supplies the FileHelpers multi-record engine that writes that
 * list. CrieListaDeRegistros adds one header, then for each collection document a detail 1 record
 * followed by optional type 5 records for fine, email and discounts, and finally one trailer.
 * Every record takes its sequence number from the shared counter SequencialRegistroArquivo at the
 * moment it is built, so the build order fixes the numbering. The detail 1 record passes through
 * interest, guarantor, protest and write-off steps in a fixed order, and later steps can overwrite
 * instruction codes set by earlier ones.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Convenio6.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using static MeldeVel.Infra.Tipos.Extensoes.ConvertExtentions;
using static MeldeVel.Infra.Tipos.Extensoes.ExtensoesDeString;
using static MeldeVel.Infra.Tipos.Extensoes.StringExtentions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Convenio6
{
    public class RemessaBeldeLorCbr641Convenio6 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Action codes are compared with ContaCorrenteCobranca.AcaoRemessa and the detail's
        /// Ocorrencia. "01" blanks the nosso número when the bank generates it or emits the slip,
        /// and "02" triggers the write-off instruction handling.
        /// </summary>
        const string AcaoRemessaInclusao = "01";
        const string AcaoRemessaPedidoDeBaixa = "02";
        /// <summary>
        /// Starts at zero and is only advanced by ObterSequencialRegistroNoArquivo, so the first
        /// record built gets 1.
        /// </summary>
        int SequencialRegistroArquivo { get; set; }
        public RemessaBeldeLorCbr641Convenio6()
        {
            LayoutBancario = new BeldeLorCbr641Convenio6Layout();
        }

        protected override FileHelpers.MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Every record type that CrieListaDeRegistros can add must appear here, or the engine
            // cannot write it.
            var tiposDeRegistros = new[] { typeof(BeldeLorCbr641Convenio6Header), typeof(BeldeLorCbr641Convenio6Detalhe1), typeof(MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Registros.BeldeLorCbr641Detalhe5Email), typeof(BeldeLorCbr641Detalhe5Multa), typeof(BeldeLorCbr641Detalhe5Descontos), typeof(BeldeLorCbr641Convenio6Trailer) };
            return new FileHelpers.MultiRecordEngine(tiposDeRegistros);
        }
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            // Header, details, trailer: this order gives the header sequence 1 and the trailer the
            // highest number, equal to the total record count.
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);
            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var cbrHeader = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(cbrHeader);
        }
        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // A type 5 record takes a sequence number only when it is actually built. For example,
            // a single document with a fine and an email produces header 1, detail 2, fine 3,
            // email 4 and trailer 5.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var detalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(detalhe1);
                var detalheMulta = ObterRegistroDetalhe5OpcionalMulta(documento);
                if (detalheMulta != null)
                    listaDeRegistros.Add(detalheMulta);
                var detalheEmail = ObterRegistroDetalhe5OpcionalEmail(documento);
                if (detalheEmail != null)
                    listaDeRegistros.Add(detalheEmail);
                var detalheDesconto = ObterRegistroDetalhe5OpcionalDesconto(documento);
                if (detalheDesconto != null)
                    listaDeRegistros.Add(detalheDesconto);
            }

        }

        private BeldeLorCbr641Detalhe5Email ObterRegistroDetalhe5OpcionalEmail(DocumentoCobranca documento)
        {
            // Both the bank-email flag and a non-empty payer address are required; otherwise no
            // record is produced and no sequence number is used.
            if (!documento.BancoEnviaBoletoPorEmail)
                return null;
            if(string.IsNullOrEmpty(documento.Sacado.EnderecoDeEmail))
                return null;
            var detalhe5Email = new BeldeLorCbr641Detalhe5Email()
            {
                EmailPagador = documento.Sacado.EnderecoDeEmail,
                SequencialArquivo=ObterSequencialRegistroNoArquivo().ToString()
            };
            return detalhe5Email;
        }
        private BeldeLorCbr641Detalhe5Multa ObterRegistroDetalhe5OpcionalMulta(DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>() { TipoMensagemEnum.Multa };
            var destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var registroMulta = new BeldeLorCbr641Detalhe5Multa();
            // Only fine messages aimed at the remittance (BoletoERemessa or Remessa) are
            // considered.
            var registrosMensagensMulta = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) &&
                destinoMensagenm.Contains(x.DestinoEnum)).ToList();
            var mensagemMulta = registrosMensagensMulta.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Multa);
            // With no such message, or with both value and percentage at zero, no fine record is
            // emitted.
            if (mensagemMulta == null || (mensagemMulta.Valor == 0m && mensagemMulta.Percentual == 0m))
                return null;
            if (documento.DiasParaBaixaDevolucao > 0m ||
                registrosMensagensMulta.Count > 0m)
            {
                if (documento.DiasParaBaixaDevolucao > 0m)
                    registroMulta.DiasParaRecebimento = documento.DiasParaBaixaDevolucao.ToString("000");
            }
            if (registrosMensagensMulta.Count() != 0m)
            {
                // A code equal to the integer of TipoMultaEnum.ValorFixo sends the fixed amount;
                // any other code sends the percentage. The start date is written as ddMMyy.
                var valorDaMulta = mensagemMulta.CodigoInstrucao == ConvertExtentions.To<int>(TipoMultaEnum.ValorFixo).ToString()
                    ? mensagemMulta.Valor
                    : mensagemMulta.Percentual;
                registroMulta.CodigoDaMulta = mensagemMulta.CodigoInstrucao;
                registroMulta.DataInicioMulta = mensagemMulta.Data.ToString("ddMMyy");
                registroMulta.ValorDaMulta = valorDaMulta;
                registroMulta.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
                return registroMulta;
            }
            return documento.DiasParaBaixaDevolucao > 0m ? registroMulta : null;
        }
        private BeldeLorCbr641Detalhe5Descontos ObterRegistroDetalhe5OpcionalDesconto(DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            // Skip(1) drops the first remittance discount message, so the next two become the
            // second and third discounts. With messages A, B and C, B fills the second discount
            // and C the third, and any fourth message is ignored. A single discount message yields
            // no record.
            var registrosMensagensDesconto = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto
             && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();
            if (!registrosMensagensDesconto.Any())
                return null;
            
            var registroDesconto = new BeldeLorCbr641Detalhe5Descontos()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            var mensagemDesconto = registrosMensagensDesconto.FirstOrDefault();
            if (mensagemDesconto != null)
            {
                registroDesconto.DataLimiteSegundoDesconto =
                    mensagemDesconto.Data.ToString("ddMMyy");
                registroDesconto.ValorSegundoDesconto += mensagemDesconto.Valor;
            }

            var mensagemDesconto2 = registrosMensagensDesconto.Skip(1).FirstOrDefault();
            if (mensagemDesconto2 != null)
            {
                registroDesconto.DataLimiteTerceiroDesconto =
                    mensagemDesconto2.Data.ToString("ddMMyy");
                registroDesconto.ValorTerceiroDesconto = mensagemDesconto2.Valor;
            }

            return registroDesconto;
        }
        private BeldeLorCbr641Convenio6Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // The agency text is split on '-', so "1234-5" gives agency "1234" and digit "5".
            // Without a hyphen, the digit comes from DigitoVerificadorDaAgencia with symbols
            // removed, whereas the header always takes that field.
            string agenciaSemDigito = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            string agenciaDigito = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Contains("-")
                ? ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[1]
                : ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia.RemovaSimbolos();
            var detalhe1Bb = new BeldeLorCbr641Convenio6Detalhe1()
            {
                TipoInscricaoEmpresa=ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                InscricaoEmpresa=ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos(),
                Banco=ContaCorrenteCobranca.Banco, 
                Agencia= agenciaSemDigito,
                AgenciaDigito = agenciaDigito,
                Conta=ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDigito=ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                Aceite=documento.Aceito,
                Carteira=documento.Carteira,
                TipoCobranca=ObterTipoDeCarteira(documento),
                Instrucao1= documento.CodigoInstrucao1??"",
                Instrucao2= documento.CodigoInstrucao2??"",
                SeuNumero=documento.NumeroControle,
                NossoNumero=documento.NossoNumero.RemovaSimbolos(),
                DataEmissao=documento.DataDocumento,
                DataVencimento=documento.DataVencimento,
                NumeroDocumento=documento.NumeroDocumento,
                ValorDoTitulo=documento.ValorDocumento,
                TipoInscricaoSacado=ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                InscricaoSacado=documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomeSacado=documento.Sacado.Nome.RemoverAcentos().RemovaSimbolos().ToUpper(),
                EnderecoSacado=ObterEnderecoDoSacado(documento).ToUpper(),
                BairroSacado= documento.Sacado.BairroDoFavorecido.RemoverAcentos().RemovaSimbolos().ToUpper(),
                CepSacado= documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                CidadeSacado=documento.Sacado.Cidade.RemoverAcentos().RemovaSimbolos().ToUpper(),
                UfSacado=documento.Sacado.Uf.RemoverAcentos().RemovaSimbolos().ToUpper(),
                DataLimiteDesconto= ObterDataLimitePorDiaDeAtecipacao(documento),
                ValorDesconto=  ObterValorDesconto(documento),
                Especie=documento.TipoDocumento,
                SequencialArquivo=ObterSequencialRegistroNoArquivo().ToString(),
                NumeroConvenio= ContaCorrenteCobranca.CodigoConvenio,
                ValorAbatimento=documento.ValorAbatimento,
                Ocorrencia=ContaCorrenteCobranca.AcaoRemessa,
                VariacaoCarteira= ContaCorrenteCobranca.OutrasInformacoes1??"0"
            };
            // For an inclusion ("01") where the bank generates the nosso número or emits the slip,
            // the field is sent as "00".
            if(  (documento.BancoGeraNossoNumero|| documento.BancoEmiteBoleto)
                && this.ContaCorrenteCobranca.AcaoRemessa == AcaoRemessaInclusao)
            {
                detalhe1Bb.NossoNumero = 0m.ToString("00");
            }
            // PreencherJuros can set Instrucao1 to "62", but PreencherProtesto runs afterwards and
            // assigns Instrucao1 itself whenever Ocorrencia is "61" or a protest message exists.
            // PreencherBaixaDevolucao only touches Instrucao2, so its result can be detected by
            // the snapshot taken on the next line.
            PreencherJuros(detalhe1Bb,documento);
            PreencherSacadorAvalista(detalhe1Bb, documento);
            PreencherProtesto(detalhe1Bb,documento);
            var instrucao2AntesDaBaixa = detalhe1Bb.Instrucao2;
            PreencherBaixaDevolucao(detalhe1Bb,documento);
            // Write-off requests override both instructions after all the fill steps; instruction
            // 2 becomes "44" unless PreencherBaixaDevolucao set a write-off code, which is kept.
            if(detalhe1Bb.Ocorrencia!= AcaoRemessaPedidoDeBaixa)
                return detalhe1Bb;
            detalhe1Bb.Instrucao1 = string.Empty;
            detalhe1Bb.Instrucao2 = detalhe1Bb.Instrucao2 != instrucao2AntesDaBaixa ? detalhe1Bb.Instrucao2 : "44";
            return detalhe1Bb;
        }       

        void PreencherBaixaDevolucao(BeldeLorCbr641Convenio6Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // This acts only on a write-off request ("02") that carries a write-off code.
            // Instrucao2 is filled only when empty: code 1 gives "42" and any other code gives
            // "46".
            if (!this.ContaCorrenteCobranca.AcaoRemessa.Equals(AcaoRemessaPedidoDeBaixa))
                return ;
            if (documento.CodigoBaixaDevolucao == ConvertExtentions.To<int>(CodigoDeBaixaNoRetornoEnum.NaoInformado))
                return;
            if(string.IsNullOrEmpty(registroDetalhe1.Instrucao2))
                registroDetalhe1.Instrucao2 = documento.CodigoBaixaDevolucao == 1 ? "42" : "46";
        }
        void PreencherProtesto(BeldeLorCbr641Convenio6Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            // Only the first protest message aimed at the remittance is used.
            var mensagemProtesto = documento.Mensagens.FirstOrDefault(x =>
              x.TipoEnum == TipoMensagemEnum.Protesto &&
              destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemProtesto == null)
            {
                // Without a protest message, occurrence "61" forces instruction "63". Any
                // Instrucao1 equal to "6" once leading zeros are removed ("06", "006") is then
                // cleared, so a protest instruction is never sent without protest days.
                if( registroDetalhe1.Ocorrencia == "61")
                {
                    registroDetalhe1.Instrucao1 = "63";
                }
                registroDetalhe1.Instrucao1 = registroDetalhe1.Instrucao1.TrimStart('0').Equals("06".TrimStart('0'))
                    ? string.Empty
                    : registroDetalhe1.Instrucao1;

                registroDetalhe1.NumeroDiaProtesto = string.Empty;
            }
            else
            {
                // With a protest message, instruction "06" is sent together with the message's
                // DiasAplicar as the protest day count.
                registroDetalhe1.Instrucao1= "06";
                registroDetalhe1.NumeroDiaProtesto = mensagemProtesto.DiasAplicar.ToString();
            }
        }
        static string ObterEnderecoDoSacado(DocumentoCobranca documento)
        {
            var tipoEndereco = documento.Sacado.TipoDeEndereco.RemovaSimbolos();
            var endereco = documento.Sacado.Endereco.RemovaSimbolos();
            var numeroDoEndereco = documento.Sacado.NumeroDoEndereco.RemovaSimbolos();
            var complementoDoEndereco = documento.Sacado.ComplementoDoEndereco.RemovaSimbolos();
            // Parts are joined before trimming. For example, "RUA", "X", "10" and an empty
            // complement give "RUA X, 10 -", because Trim removes only the outer spaces.
            var enderecoCompleto = $"{tipoEndereco} {endereco}, {numeroDoEndereco} - {complementoDoEndereco}";
            return enderecoCompleto.Trim().RemoverAcentos();
        }
        decimal ObterValorDesconto(DocumentoCobranca documento)
        {
            // A message whose instruction code converts to the integer of
            // DescontoValorPorDiaCorrido supplies the discount value in place of
            // documento.ValorDesconto.
            IMensagem mensagemDesconto = documento.Mensagens.FirstOrDefault(c => c.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>());
            if (mensagemDesconto != null)
                return mensagemDesconto.Valor;
            else
                return documento.ValorDesconto;
        }
        string ObterDataLimitePorDiaDeAtecipacao(DocumentoCobranca documento)
        {
            IMensagem mensagemDesconto = documento.Mensagens.FirstOrDefault(c => c.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>());
            // When that same message exists, the limit date field is six '7' characters. Otherwise
            // it is the due date as ddMMyy when the document discount is positive, or empty when
            // it is not.
            if (mensagemDesconto != null)
                return string.Empty.PadLeft(6,'7');
            else
                return  documento.ValorDesconto > 0m? documento.DataVencimento.ToString("ddMMyy"):string.Empty;
        }
        void PreencherJuros(BeldeLorCbr641Convenio6Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var mensagem = documento.Mensagens.FirstOrDefault(x =>
              x.TipoEnum == TipoMensagemEnum.Juros &&
              destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem == null)
                return;
            // For occurrence "61", Instrucao1 becomes "62" when it is empty or "61", or when
            // Instrucao2 is empty; otherwise it is left as is. The daily interest value is set
            // whenever an interest message exists, whatever the occurrence.
            if (registroDetalhe1.Ocorrencia == "61")
            {
                if (string.IsNullOrEmpty(registroDetalhe1.Instrucao1) ||
                    registroDetalhe1.Instrucao1 == "61")
                {
                    registroDetalhe1.Instrucao1 = "62";
                }
                else if (string.IsNullOrEmpty(registroDetalhe1.Instrucao2))
                {
                    registroDetalhe1.Instrucao1 = "62";
                }
            }
            registroDetalhe1.ValorJurosDiaAtraso = mensagem.Valor;
        }       
        string ObterTipoDeCarteira(DocumentoCobranca documento)
        {
            // Normal modality always gives empty. Only portfolios "11" and "17" receive "04DSC"
            // (Descontado) or "02VIN" (Vinculado); any other modality also gives empty.
            if (ContaCorrenteCobranca.ModalidadeDeCobranca == ModalidadeDeBoletoEnum.Normal)
                return string.Empty;
            var carteiras = new List<string>() { "11", "17" };
            if(!carteiras.Contains(documento.Carteira))
                return string.Empty;
            switch (ContaCorrenteCobranca.ModalidadeDeCobranca)
            {
                case ModalidadeDeBoletoEnum.Descontado:
                    return "04DSC";
                case ModalidadeDeBoletoEnum.Vinculado:
                    return "02VIN";
            }
            return string.Empty;
        }
        void PreencherSacadorAvalista(BeldeLorCbr641Convenio6Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // Without a guarantor name, both guarantor fields stay unset.
            if (string.IsNullOrEmpty(documento.SacadorAvalista.Nome))
                return;
            if(documento.SacadorAvalista.TipoDeInscricao== EnumTipoDeInscricaoGenerico.NaoInformado)
            {
                // With no inscription type, only the name is sent, without any document number.
                registroDetalhe1.MesagemSacadorAvalista = documento.SacadorAvalista.Nome.RemoverAcentos().ToUpper();
                registroDetalhe1.IndicativoSacadorAvalista = "A";

            }
            else if (documento.SacadorAvalista.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf)
            {
                registroDetalhe1.IndicativoSacadorAvalista = "A";
                // The name is padded or cut to 25 characters before " CPF" and the digits are
                // appended, giving 40 characters for an 11-digit CPF.
                var textoSacadorAvalista = documento.SacadorAvalista.Nome.PadRight(25, ' ').Substring(0, 25);
                textoSacadorAvalista += " CPF" + documento.SacadorAvalista.CnpjCpf.RemovaSimbolos();
                registroDetalhe1.MesagemSacadorAvalista = textoSacadorAvalista.RemoverAcentos().ToUpper();
            }
            else
            {
                registroDetalhe1.IndicativoSacadorAvalista = "A";
                // Any other inscription type is treated as CNPJ. Here the name is fixed at 21
                // characters before " CNPJ", giving 40 characters for a 14-digit CNPJ.
                var textoSacadorAvalista = documento.SacadorAvalista.Nome.PadRight(21, ' ').Substring(0, 21);
                textoSacadorAvalista += " CNPJ" + documento.SacadorAvalista.CnpjCpf.RemovaSimbolos();
                registroDetalhe1.MesagemSacadorAvalista = textoSacadorAvalista.RemoverAcentos().ToUpper();
            }
        }
        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var cbrTrailler = ObterTrailer();
            listaDeRegistros.Add(cbrTrailler);
        }
        private BeldeLorCbr641Convenio6Trailer ObterTrailer()
        {
            // Built last, so its sequence number is the final counter value, which equals the
            // number of records in the file.
            var trailler = new BeldeLorCbr641Convenio6Trailer()
            {
                SequencialRegistro = ObterSequencialRegistroNoArquivo().To<string>(),
            };
            return trailler;
        }
        private BeldeLorCbr641Convenio6Header ObterRegistroHeaderArquivo()
        {
            var header = new BeldeLorCbr641Convenio6Header();
            header.Banco = "001";
            // Operacao takes the integer value of EnumTipoDeArquivo.Remessa, and TipoDeServico
            // takes the same value formatted to two digits.
            header.Operacao = ConvertExtentions.To<int>(EnumTipoDeArquivo.Remessa);
            header.TipoDeServico = ConvertExtentions.To<int>(EnumTipoDeArquivo.Remessa).ToString("00");
            header.LiteralRetorno = "REMESSA";
            header.LiteralServico = "COBRANCA";
            header.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            header.AgenciaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia.RemovaSimbolos();
            header.Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            header.ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos();
            // The generation date is the local date on which the file is built.
            header.DataGeracao = DateTime.Today;
            header.NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.RemoverAcentos().RemovaSimbolos().ToUpper();
            header.NomeDoBanco = ("BELDELOR S.A");
            header.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
            header.NumeroRetorno = ContaCorrenteCobranca.NumeroRemessa.ToString();
            header.NumeroConvenio = ContaCorrenteCobranca.CodigoConvenio;
            return header;
        }
        /// <summary>
        /// Pre-increment: it returns the advanced value, so calls yield 1, 2, 3 and so on, in build
        /// order.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo() => ++SequencialRegistroArquivo;
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // Cnpj maps to "2", Cpf to "1", and any other value, including NaoInformado, to "0".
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
