/*
 * Builds a CNAB 400 collection remittance file for bank code 237. The file has a header, then one
 * type-1 detail per collection document, each optionally followed by a type-2 message detail, then
 * a trailer. CrieListaDeRegistros puts the records in order, and CrieEngineDeGeracaoDoArquivo
 * supplies the FileHelpers engine that writes them. All records share one running counter,
 * SequencialRegistroArquivo, which numbers each record as it is built. The document's messages
 * meant for the remittance fill the discount, fine, interest and protest fields and the type-2
 * text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400ALNOVO.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400ALNOVO
{
    public class RemessaBancoBradescoCob400Alnovo : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Sent as the nosso número when the bank assigns that number itself. ObterNossoNumero
        /// gives the conditions.
        /// </summary>
        private const int Zero = 0;

        /// <summary>
        /// Starts at 0 on a new instance and is only changed by ObterSequencialRegistroNoArquivo.
        /// Because nothing shown resets it, building a second list on the same instance continues
        /// the numbering.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400Alnovo()
        {
            // Sets the layout on the base class property.
            LayoutBancario = new BancoBradescoCob400LayoutAlnovo();
        }

        protected override FileHelpers.MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine must know every record type the list can contain: header, trailer and the
            // three detail types.
            return new FileHelpers.MultiRecordEngine(
                typeof(BancoBradescoCob400Detalhe1Alnovo),
                typeof(BancoBradescoCob400Detalhe2Alnovo),
                typeof(BancoBradescoCob400Detalhe3Alnovo),
                typeof(BancoBradescoCob400HeaderAlnovo),
                typeof(BancoBradescoCob400TrailerAlnovo)
            );
        }
        
        protected override IEnumerable CrieListaDeRegistros()
        {
            // The order of these calls matters because each record takes its sequence number when
            // it is built. For two documents where only the first has messages, the numbers are
            // header 1, detail1 2, detail2 3, detail1 4, trailer 5.
            var listaDeRegistros = new List<object>();
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registroHeader = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeader);
        }

        private BancoBradescoCob400HeaderAlnovo ObterRegistroHeaderArquivo()
        {
            // The header takes the first counter value, which is 1 on a new instance. The convenio
            // has spaces and symbols removed, and the company name is made accent-free and
            // uppercase.
            var registroHeader = new BancoBradescoCob400HeaderAlnovo
            {
                Banco = "237",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                NomeDoBanco = "BRADESCO",
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                DataGeracao = DateTime.Today
            };
            
            return registroHeader;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Increments the counter and then returns it, so the first call returns 1, not 0.
            int valorParaRetornar = SequencialRegistroArquivo + 1;
            SequencialRegistroArquivo = valorParaRetornar;
            return valorParaRetornar;
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Each document always adds a type-1 record. A type-2 record is added only when
            // ObterRegistroDetalhe2 returns one, and only a record that is created uses up a
            // sequence number.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                if (registroDetalhe2 != null) 
                    listaDeRegistros.Add(registroDetalhe2);
            }
        }

        private BancoBradescoCob400Detalhe1Alnovo ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Several values here are only defaults that the Preencher methods below may
            // overwrite. DataLimiteDesconto is the due date as ddMMyy when ValorDesconto is above
            // 0, and empty otherwise. EmitenteBoleto is "1" when the bank issues the boleto and
            // "2" otherwise. Spaces in NumeroDocumento become '/'.
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1Alnovo
            {
                IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(),
                Aceite = documento.Aceito,
                EmitenteBoleto = documento.BancoEmiteBoleto ? "1" : "2",
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                Instrucao1 = documento.CodigoInstrucao1,
                Instrucao2 = documento.CodigoInstrucao2,
                SeuNumero = documento.NumeroControle,
                NossoNumero = ObterNossoNumero(documento),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDoDocumento = documento.NumeroDocumento.Replace(" ", "/"),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep.RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : string.Empty,
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorJurosDia = documento.JurosPorDia,
                ValorAbatimento = documento.ValorAbatimento,
                CodigoDoBanco = "237",
                EnderacamentoAvisoDebitoAutomatico = "2"
            };

            // These run after the initializer on purpose. Discount replaces DataLimiteDesconto and
            // ValorDesconto, juros replaces ValorJurosDia, and protest replaces Instrucao1 and
            // Instrucao2, in each case only when a matching message exists.
            PreencherDesconto1(registroDetalhe1, documento);
            PreencherMulta(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherProtesto(registroDetalhe1, documento);
            PreencherSacadorAvalista(registroDetalhe1, documento);
            
            return registroDetalhe1;
        }

        private string ObterIdentificacaoDaEmpresaNoBanco()
        {
            // Keeps only the part of the agency before '-', left-padded to 5 digits. The carteira
            // is padded to 3 digits and the account to 7. For agency "1234-5", carteira "9",
            // account "12345" and digit "6", the result is "0"+"009"+"01234"+"0012345"+"6" =
            // "00090123400123456". A null account or digit adds nothing to the concatenation.
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');
            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            var digitoVerificadorDaConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();
            var valorParaRetornar = "0" + carteira + agencia + conta + digitoVerificadorDaConta;

            return valorParaRetornar;
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // Sends "0" only when the action is "01" and the bank either issues the boleto or
            // generates the nosso número. In every other case it sends the document's nosso número
            // with symbols removed.
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01" ? Zero.ToString() : documento.NossoNumero.RemovaSimbolos();
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // Cnpj maps to "2" and Cpf maps to "1". Any other value falls through to "0", and the
            // caller converts the result to int.
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj : return "2";
                case EnumTipoDeInscricaoGenerico.Cpf : return "1";
            }

            return "0";
        }
        
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Always joins five parts with single spaces. A null part becomes empty in Concat and
            // Trim only cleans the ends, so inner spaces can pile up. For example, "RUA",
            // "FLORES", null, null, "CENTRO" gives "RUA FLORES   CENTRO".
            string[] partesDoEndereco =
            {
                documento.Sacado.TipoDeEndereco?.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                " ",
                documento.Sacado?.Endereco?.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                " ",
                documento.Sacado.NumeroDoEndereco?.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                " ",
                documento.Sacado.ComplementoDoEndereco?.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                " ",
                documento.Sacado.BairroDoFavorecido?.RemoverAcentos().RemovaSimbolos().EmMaiusculo()                
            };

            var valorParaRetornar = string.Concat(partesDoEndereco).Trim();
            valorParaRetornar = valorParaRetornar.TrimStart(System.Array.Empty<char>());
            
            return valorParaRetornar;
        }
        
        #region - Desconto
        
        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Alnovo registroDetalhe1, DocumentoCobranca documento)
        {
            // Only messages meant for the remittance, alone or together with the boleto, are used.
            // Only the first Desconto message lands in detail 1; later ones only decide whether
            // detail 2 is built.
            var codigosMensagens = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagemDesconto1 = documento.Mensagens
                .FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && codigosMensagens.Contains(m.DestinoEnum));

            if (mensagemDesconto1 == null) return;

            // DescontoBonificadoDia is filled only when the account enables per-day discount and
            // the message code equals the per-calendar-day discount type. The value is formatted
            // with two decimals and passed through RemovaSimbolos, so with separators removed 1.5
            // would become 150.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao &&
                mensagemDesconto1.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = mensagemDesconto1.Valor.ToString("N2").RemovaSimbolos();
            }

            // Replaces the defaults from the initializer whether or not the per-day branch above
            // ran.
            registroDetalhe1.DataLimiteDesconto = mensagemDesconto1.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagemDesconto1.Valor;
        }

        #endregion
        
        #region - Multa
        
        private void PreencherMulta(BancoBradescoCob400Detalhe1Alnovo registroDetalhe1, DocumentoCobranca documento)
        {
            // CodigoMulta is "2" when the percentage is above 0 and "0" otherwise. Both fields
            // keep the record's defaults when there is no fine message.
            const string multaNao = "0";
            const string multaSim = "2";

            var codigosMensagens = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagemMulta = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && codigosMensagens.Contains(x.DestinoEnum));

            if (mensagemMulta == null) return;

            registroDetalhe1.PercentualMulta = mensagemMulta.Percentual;
            registroDetalhe1.CodigoMulta = mensagemMulta.Percentual > 0 ? multaSim : multaNao;
        }
        
        #endregion
        
        #region - Juros
        
        private void PreencherJuros(BancoBradescoCob400Detalhe1Alnovo registroDetalhe1, DocumentoCobranca documento)
        {
            var codigosMensagens = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagemJuros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && codigosMensagens.Contains(x.DestinoEnum));

            if (mensagemJuros == null) return;

            // Replaces the document's JurosPorDia set in the initializer with the juros message
            // value.
            registroDetalhe1.ValorJurosDia = mensagemJuros.Valor;
        }
        
        #endregion
        
        #region - Protesto
        
        private void PreencherProtesto(BancoBradescoCob400Detalhe1Alnovo registroDetalhe1, DocumentoCobranca documento)
        {
            var codigosMensagens = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagemProtesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && codigosMensagens.Contains(x.DestinoEnum));

            if (mensagemProtesto == null)
                return;

            // Overrides the document's own instruction codes: Instrucao1 becomes "06" and
            // Instrucao2 holds the protest days as two digits, so 5 becomes "05".
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = mensagemProtesto.DiasAplicar.ToString("00");
        }
        
        #endregion
        
        #region - SacadorAvalista

        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Alnovo registroDetalhe1, DocumentoCobranca documento)
        {
            var sacadorAvalista = "TITULO" + documento.NumeroDocumento.Replace(" ", "/");
        }

        #endregion

        private BancoBradescoCob400Detalhe2Alnovo ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            // A type-2 record is built when there is a second or later remittance discount
            // message, or any remittance fine, interest or protest message.
            var tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Juros,
                TipoMensagemEnum.Protesto
            };
            var codigosMensagens = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagensDesconto = documento.Mensagens
                .Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && codigosMensagens.Contains(x.DestinoEnum))
                .Skip(1)
                .ToList();

            var demaisMensagens = documento.Mensagens
                .Where(x => tiposDeMensagens.Contains(x.TipoEnum) && codigosMensagens.Contains(x.DestinoEnum))
                .ToList();
            
            // Returning null here, before the counter is touched, keeps sequence numbers
            // contiguous when a document has no type-2 record.
            if (!mensagensDesconto.Any() && !demaisMensagens.Any()) return null;

            var registroDetalhe2 = new BancoBradescoCob400Detalhe2Alnovo
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            // The first fine, interest and protest messages fill Mensagem1, 2 and 3 in that order,
            // with accents removed, uppercased and HTML tags stripped. A missing type leaves its
            // field at its default.
            var mensagem1 = demaisMensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && codigosMensagens.Contains(x.DestinoEnum));
            if (mensagem1 != null)
            {
                registroDetalhe2.Mensagem1 = mensagem1.Descricao.RemoverAcentos().ToUpper().RemoverTagHtml();
            }
                
            var mensagem2 = demaisMensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && codigosMensagens.Contains(x.DestinoEnum));
            if (mensagem2 != null)
            {
                registroDetalhe2.Mensagem2 = mensagem2.Descricao.RemoverAcentos().ToUpper().RemoverTagHtml();
            }

            var mensagem3 = demaisMensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && codigosMensagens.Contains(x.DestinoEnum));
            if (mensagem3 != null)
            {
                registroDetalhe2.Mensagem3 = mensagem3.Descricao.RemoverAcentos().ToUpper().RemoverTagHtml();
            }

            // Unlike detail 1, this always sends the document's own nosso número. The agency and
            // account keep only the part before '-' and are not zero-padded.
            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.Carteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;
            
            return registroDetalhe2;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            // Built last, so the trailer takes the highest sequence number. On a new instance that
            // number equals the total count of records in the file.
            var registroHeader = ObterTrailer();
            listaDeRegistros.Add(registroHeader);
        }

        private BancoBradescoCob400TrailerAlnovo ObterTrailer()
        {
            var valorParaRetornar = new BancoBradescoCob400TrailerAlnovo 
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };

            return valorParaRetornar;
        }
    }
}
