/*
 * Builds a CNAB400 remittance file for bank 482 by turning the collection account and its
 * documents into an ordered list of record objects that a FileHelpers MultiRecordEngine writes
 * out. The list holds one header, then a block of records for each document, then a trailer. Each
 * block starts with a type-1 detail, which may be followed by a type-2 payer email record, a
 * type-3 company and title identification record and a type-7 guarantor address record. Every
 * record takes its sequence number from one private counter at the moment it is built. The order
 * in which records are created is therefore also their numbering in the file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoArtta.Cnab400.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using TipoDeArquivo = MeldeVel.Infra.Arquivos.Arquivos.EnumTipoDeArquivo;
using static MeldeVel.Infra.Tipos.Extensoes.ConvertExtentions;
using static MeldeVel.Infra.Tipos.Extensoes.ExtensoesDeString;
using static MeldeVel.Infra.Tipos.Extensoes.StringExtentions;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoArtta.Cnab400
{
    public class RemessaBancoArttaCob400 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Written as our number when the bank issues the boleto or generates the number (see
        /// ObterNossoNumero).
        /// </summary>
        private const int Zero = 0;
        /// <summary>
        /// Remittance action for a title entry. It gates detail types 2 and 3 and the zero our
        /// number, and is always written as the header's service type.
        /// </summary>
        private const string AcaoRemessaEntradaTitulo = "01";
        /// <summary>
        /// Fixed value placed in every type-1 detail's title identification field.
        /// </summary>
        private const string Identificador = "N";
        /// <summary>
        /// Last sequence number handed out. It starts at 0 on a new instance, so the header, built
        /// first, gets 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        
        public RemessaBancoArttaCob400()
        {
            LayoutBancario = new BancoArttaCob400Layout();
        }

        /// <summary>
        /// Registers the six record classes the list may contain, so the engine can write each
        /// object with its own fixed-width layout.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine
            (
                typeof(BancoArttaCob400Header),
                typeof(BancoArttaCob400Detalhe1),
                typeof(BancoArttaCob400Detalhe2),
                typeof(BancoArttaCob400Detalhe3),
                typeof(BancoArttaCob400Detalhe7),
                typeof(BancoArttaCob400Trailer)
            );
        }

        /// <summary>
        /// Header, documents and trailer are added in this order. Because each record draws its
        /// sequence number while being built, changing the order would renumber the file.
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
            // A document's records are built in the order 1, 2, 3, 7, which is also their order in
            // the list and in the numbering. An optional record that is skipped takes no number.
            foreach (DocumentoCobranca documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var detalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(detalhe1);
                
                BancoArttaCob400Detalhe2 detalhe2 = ObterRegistroDetalhe2(documento);
                if (detalhe2 != null)
                    listaDeRegistros.Add(detalhe2);
                
                // Takes the finished type-1 detail so that type 3 repeats exactly the our-number
                // value already written there.
                var detalhe3 = ObterRegistroDetalhe3(documento, detalhe1);
                if (detalhe3 != null)
                    listaDeRegistros.Add(detalhe3);
                
                // Type 7 is built only when the guarantor has a non-empty CNPJ/CPF. A guarantor
                // with a name but no CNPJ/CPF still appears in type 1 through
                // PreencherSacadorAvalista.
                if (!string.IsNullOrEmpty(documento.SacadorAvalista?.CnpjCpf))
                {
                    var detalhe7 = ObterRegistroDetalhe7(documento);
                    if (detalhe7 != null)
                        listaDeRegistros.Add(detalhe7);
                }
            }
        }

        /// <summary>
        /// Fills the main detail from the document and the account. Dates use ddMMyy (day, month,
        /// two-digit year). The payer inscription type becomes "2", "1" or "0" and is then
        /// converted to int. A positive discount makes the due date the default discount deadline.
        /// </summary>
        private BancoArttaCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            var detalhe1 = new BancoArttaCob400Detalhe1
            {
                IdentificacaoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                DataEmissaoTitulo = documento.DataDocumento.ToString("ddMMyy"),
                DataVencimento = documento.DataVencimento.ToString("ddMMyy"),
                NumeroDocumento = documento.NumeroDocumento.RemoveCharacter("_", " "),
                ValorTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                NumeroInscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoPagador = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : string.Empty,
                ValorDesconto = documento.ValorDesconto,
                EspecieTitulo = documento.TipoDocumento,
                ValorAbatimento = documento.ValorAbatimento,
                NossoNumero = ObterNossoNumero(documento),
                ValorMoraDia = documento.ValorMoraMulta,
                NumeroSequencialFinal = ObterSequencialRegistroNoArquivo().ToString(),
                Carteira = ContaCorrenteCobranca.Carteira.Codigo,
                AgenciaBeneficiaria = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.RemovaSimbolos(),
                ContaBeneficiaria = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.RemovaSimbolos(),
                BancoCobrador = ContaCorrenteCobranca.Banco,
                PagamentoDisponiveis = decimal.One.ToString(CultureInfo.InvariantCulture),
                IdentificacaoTitulo = Identificador
            };
            
            // These run after the initializer, so a matching discount message replaces the
            // deadline and discount value set above.
            PreencherDesconto(detalhe1, documento);
            PreencherMulta(detalhe1, documento);
            PreencherSacadorAvalista(detalhe1, documento);
            
            return detalhe1;
        }

        /// <summary>
        /// Returns null, and uses no sequence number, unless the action is "01", the bank sends the
        /// boleto by email and the payer has an email address.
        /// </summary>
        private BancoArttaCob400Detalhe2 ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            if (ContaCorrenteCobranca.AcaoRemessa != AcaoRemessaEntradaTitulo)
                return null;
            
            if (!documento.BancoEnviaBoletoPorEmail)
                return null;
            
            if (string.IsNullOrEmpty(documento.Sacado.EnderecoDeEmail))
                return null;

            var detalhe2 = new BancoArttaCob400Detalhe2
            {
                EmailPagador = documento.Sacado.EnderecoDeEmail,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            return detalhe2;
        }

        private BancoArttaCob400Detalhe3 ObterRegistroDetalhe3(DocumentoCobranca documento, BancoArttaCob400Detalhe1 detalhe1)
        {
            // Type 3 exists only for title entries. Its company field comes from
            // ObterIdentificacaoDaEmpresaNoBanco.
            if (ContaCorrenteCobranca.AcaoRemessa != AcaoRemessaEntradaTitulo)
                return null;

            var detalhe3 = new BancoArttaCob400Detalhe3
            {
                EmpresaBeneficiariaBanco = ObterIdentificacaoDaEmpresaNoBanco(documento),
                IdentificacaoTituloNoBanco = detalhe1.NossoNumero,
                NumeroSequencialRegistro = ObterSequencialRegistroNoArquivo().ToString()
            };

            return detalhe3;
        }
        
        /// <summary>
        /// Called only after the guarantor's CNPJ/CPF has been found non-empty, so SacadorAvalista
        /// is not null here. Our number follows the same rule as in type 1.
        /// </summary>
        private BancoArttaCob400Detalhe7 ObterRegistroDetalhe7(DocumentoCobranca documento)
        {
            var detalhe7 = new BancoArttaCob400Detalhe7
            {
                Endereco = documento.SacadorAvalista.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = documento.SacadorAvalista.Cep.RemovaSimbolos().RemoverAcentos(),
                Cidade = documento.SacadorAvalista.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Uf = documento.SacadorAvalista.Uf.EmMaiusculo(),
                Carteira = ContaCorrenteCobranca.Carteira.Codigo,
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.RemovaSimbolos(),
                ContaCorrente = documento.ContaCorrenteCedente.NumeroDaConta.RemovaSimbolos(),
                NossoNumero = ObterNossoNumero(documento),
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };
            
            return detalhe7;
        }

        /// <summary>
        /// With action "01" and the bank issuing the boleto or generating the number, "0" is sent.
        /// With any other action, such as a change to an existing title, the document's own number
        /// is sent with its symbols stripped.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            if ((documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero ) && ContaCorrenteCobranca.AcaoRemessa == AcaoRemessaEntradaTitulo)
                return Zero.ToString();

            return documento.NossoNumero.RemovaSimbolos();
        }

        /// <summary>
        /// Uses the first discount message aimed at the remittance (Remessa or BoletoERemessa).
        /// Without one, the values from the initializer stay.
        /// </summary>
        private void PreencherDesconto(BancoArttaCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinosDescontoTrailler = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            
            var itemDesconto = documento.Mensagens
                .FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinosDescontoTrailler.Contains(m.DestinoEnum));
            
            if (itemDesconto == null) 
                return;
            
            // The per-day discount value is filled only when the account grants a discount per day
            // of early payment and the message's instruction code matches the per-calendar-day
            // discount.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && itemDesconto.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                // Formatted with two decimals in the current culture, then stripped of symbols.
                registroDetalhe1.ValorDescontoPorDia = itemDesconto.Valor.ToString("N2").RemovaSimbolos();
            }
            
            // The message's own date and value replace the due date and document discount set in
            // the initializer.
            registroDetalhe1.DataLimiteDesconto = itemDesconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = itemDesconto.Valor;
        }

        private void PreencherSacadorAvalista(BancoArttaCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // Nothing is written when there is no guarantor or its name is null.
            if (documento.SacadorAvalista?.Nome == null)
                return;

            // The CNPJ/CPF is left-padded to 15 digits and followed by the name. For example,
            // "12345678000199" becomes "012345678000199". A blank CNPJ/CPF gives fifteen zeros.
            string conteudoSacadorAvalista = (string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim()) ? 0.ToString().PadLeft(15, '0') : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0'));
            conteudoSacadorAvalista += documento.SacadorAvalista?.Nome;

            registroDetalhe1.PrimeiraMensagem = conteudoSacadorAvalista.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }
        
        /// <summary>
        /// Joins address type, street, number, complement and district with single spaces. Null
        /// parts count as empty in string.Concat.
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var streetAdress = new string[9] {
                documento.Sacado?.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                (documento.Sacado?.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos() ?? "").Trim()
            };

            var streetAdressString = string.Concat(streetAdress);
            // Only leading spaces are trimmed. For example, type null, street "A", number "10",
            // complement null and district "CENTRO" give "A 10  CENTRO", with the inner double
            // space kept.
            streetAdressString = streetAdressString.TrimStart();

            return streetAdressString;
        }

        /// <summary>
        /// Uses the first fine message aimed at the remittance. Without one, neither the percentage
        /// nor the fine flag is set.
        /// </summary>
        private void PreencherMulta(BancoArttaCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var campoSemValorDeMulta = 0.ToString();
            var campoComValorDeMulta = "2";

            List<DestinoMensagenEnum> destinosMultaTrailler = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var multaMensagem = documento.Mensagens.FirstOrDefault(x =>
                x.TipoEnum == TipoMensagemEnum.Multa &&
                destinosMultaTrailler.Contains(x.DestinoEnum));
            
            if (multaMensagem == null)
                return;
            
            registroDetalhe1.PercentualMulta = multaMensagem.Percentual.ToString(CultureInfo.InvariantCulture).RemovaSimbolos();
            
            // Flag "2" marks a positive fine percentage; zero or negative gives "0".
            registroDetalhe1.CampoMulta = multaMensagem.Percentual > 0 ? campoComValorDeMulta : campoSemValorDeMulta;
        }

        /// <summary>
        /// Builds "0" + wallet (3) + agency (5) + account (7) + check digit. For example, wallet
        /// "021", agency "1234-5", account "123456" and digit "7" give "00210123401234567".
        /// </summary>
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');
            
            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');

            var contaDac = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            // When the slip uses another beneficiary account, the document's agency and
            // "account-digit" override the account's; the overriding account is padded to seven
            // digits the same way.
            if (documento.CendenteDifBoleto)
            {
                // Only the part before the dash is kept and padded. For example, "0567-8" becomes
                // "00567". A blank value keeps the account's agency.
                agencia = !string.IsNullOrEmpty(documento.AgenciaCedente) ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0') : agencia;

                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    // For "98765-4", the account becomes "0098765" and the digit "4". Without a
                    // dash, the digit is empty rather than the account's own digit.
                    string[] contaCorretiva = documento.ContaCedente.Split('-');
                    contaDac = string.Empty;
                    conta = contaCorretiva[0].RemovaSimbolos().PadLeft(7, '0');
                    
                    if (contaCorretiva.Length > 1) { 
                        contaDac = contaCorretiva[1];
                    }
                }
            }
            
            var empresaBenefiariaNoBanco = $"0{carteira}{agencia}{conta}{contaDac}";
            
            return empresaBenefiariaNoBanco;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailler = ObterTrailer();
            listaDeRegistros.Add(trailler);
        }

        private BancoArttaCob400Trailer ObterTrailer()
        {
            // Built last, so its number equals the total count of records in the file, header and
            // trailer included.
            var trailler = new BancoArttaCob400Trailer
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };

            return trailler;
        }

        /// <summary>
        /// The account field joins the raw account number with its check digit after spaces and
        /// symbols are removed from the digit only. The generation date is the current day, and the
        /// remittance counter comes from the collection account.
        /// </summary>
        private BancoArttaCob400Header ObterRegistroHeaderArquivo() => new BancoArttaCob400Header
        {
            Banco = "482",
            Operacao = (int)TipoDeArquivo.Remessa,
            LiteralRemessa = "REMESSA",
            LiteralServico = "COBRANCA",
            TipoDeServico = AcaoRemessaEntradaTitulo,
            ContaCorrente = $"{ContaCorrenteCobranca.ContaCedente.NumeroDaConta}{$"{ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta}".RemovaEspacos().RemovaSimbolos()}",
            DataGeracao = DateTime.Today,
            NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            NomeDoBanco = $"SBCACH CRED.DIR".EmMaiusculo(),
            SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
            SequencialRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
        };
        
        /// <summary>
        /// Increments and returns the counter. Each call consumes one number, so calling it for a
        /// record that is then discarded would leave a gap.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            int valor = SequencialRegistroArquivo + 1;
            SequencialRegistroArquivo = valor;
            return valor;
        }

        /// <summary>
        /// CNPJ maps to "2", CPF to "1", and any other value to "0".
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return TipoInscriacaoBancoArtta.Cnpj;
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return TipoInscriacaoBancoArtta.Cpf;
                default:
                    return TipoInscriacaoBancoArtta.NaoInformado;
            }
        }
    }
}
