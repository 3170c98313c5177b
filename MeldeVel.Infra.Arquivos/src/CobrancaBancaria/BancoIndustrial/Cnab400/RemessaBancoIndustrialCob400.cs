/*
 * Builds a CNAB400 remittance for bank 604 from the documents in ContaCorrenteCobranca. The file
 * holds one header, then a type-1 detail record for each document, a type-4 record for each
 * document that has invoices, and finally one trailer. FileHelpers' MultiRecordEngine writes these
 * record objects in list order. Every record takes its sequence number from one shared counter,
 * incremented in the order the records are built. The shown code never resets that counter, so
 * numbering starts at 1 only on a fresh instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoIndustrial.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoIndustrial.Cnab400
{
    public class RemessaBancoIndustrialCob400: BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// "01" has three uses: the header's TipoDeServico, the AcaoRemessa value tested in
        /// ObterNossoNumero, and the default species.
        /// </summary>
        private const string EspecieDuplicata = "01";
        private const string EspecieDuplicataDeServico= "12";
        private const string TipoDeDocumentoOutros = "99";
        private const int CodigoModeloNfse = 46;
        /// <summary>
        /// Running record number for the file, advanced only by ObterSequencialRegistroNoArquivo.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoIndustrialCob400()
        {
            LayoutBancario = new BancoIndustrialCob400Layout();
        }

        /// <summary>
        /// The engine chooses each record's fixed-width layout from the runtime type of the object
        /// in the list.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
            new(typeof(BancoIndustrialCob400Header), 
                typeof(BancoIndustrialCob400Detalhe1), 
                typeof(BancoIndustrialCob400Detalhe2),
                typeof(BancoIndustrialCob400Detalhe4),
                typeof(BancoIndustrialCob400Trailer));

        /// <summary>
        /// Order matters. The header is built first so it gets number 1, and the trailer last so
        /// its number equals the total record count.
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
            var registroHeader = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeader);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Each document's Detalhe1 is built before its Detalhe4, so numbers interleave. For
            // example, with two documents where only the first has invoices: header 1, detail 2,
            // invoices 3, detail 4, trailer 5.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);
                
                var registroDetalhe4 = ObterRegistroDeltalhe4NotaFiscal(documento);
                if(registroDetalhe4!=null)
                    listaDeRegistros.Add(registroDetalhe4);
                
            }
        }
        
        /// <summary>
        /// Packs the first three invoices, in enumeration order, into one type-4 record, and
        /// ignores any beyond three. It returns null when there are none, before drawing a sequence
        /// number, so documents without invoices leave no gap in numbering.
        /// </summary>
        private BancoIndustrialCob400Detalhe4 ObterRegistroDeltalhe4NotaFiscal(DocumentoCobranca documento)
        {
            var notaFiscal = documento.NotasFiscais.FirstOrDefault();
            if (notaFiscal == null)
                return null;

            var registroDetalhe4 = new BancoIndustrialCob400Detalhe4
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NotaFiscal1 = notaFiscal.Numero,
                ValorNota1 = notaFiscal.ValorNota,
                DataEmissao1 = notaFiscal.DataEmissao.ToString("ddMMyyyy"),
                ChaveAcesso1 = notaFiscal.Chave,                
            };
            
            // The second and third slots are filled only while invoices keep appearing. One
            // invoice leaves slots 2 and 3 unset.
            var notaFiscal2 = documento.NotasFiscais.Skip(1).FirstOrDefault();
            if (notaFiscal2 == null)
                return registroDetalhe4;
            
            registroDetalhe4.NotaFiscal2 = notaFiscal2.Numero;
            registroDetalhe4.ValorNota2 = notaFiscal2.ValorNota;
            registroDetalhe4.DataEmissao2 = notaFiscal2.DataEmissao.ToString("ddMMyyyy");
            registroDetalhe4.ChaveAcesso2 = notaFiscal2.Chave;

            var notaFiscal3 = documento.NotasFiscais.Skip(2).FirstOrDefault();
            if (notaFiscal3 == null)
                return registroDetalhe4;
            
            registroDetalhe4.NotaFiscal3 = notaFiscal3.Numero;
            registroDetalhe4.ValorNota3 = notaFiscal3.ValorNota;
            registroDetalhe4.DataEmissao3 = notaFiscal3.DataEmissao.ToString("ddMMyyyy");
            registroDetalhe4.ChaveAcesso3 = notaFiscal3.Chave;
            
            return registroDetalhe4;
        }

        /// <summary>
        /// The sequence number is drawn inside the initializer. The Preencher calls then overwrite
        /// defaults: the discount message replaces the date and value, the interest message
        /// replaces JurosPorDia, and the fine code is always set. Without a discount message,
        /// DataLimiteDesconto is the due date as ddMMyy when ValorDesconto &gt; 0, and empty
        /// otherwise.
        /// </summary>
        private BancoIndustrialCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            var registroDetalhe1 = new BancoIndustrialCob400Detalhe1
            {
                Convenio = documento.CodigoConvenio,
                TipoDeInscricao = ObterTipoDeInscricao(documento.Cedente.TipoDeInscricao),
                Aceite = documento.Aceito,
                NumeroDeInscricaoDaEmpresa = documento.Cedente.CnpjCpf?.RemoverAcentos().RemoveCharacter("_","").RemovaSimbolos(),
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                Instrucao1 = documento.CodigoInstrucao1,
                Instrucao2 = documento.CodigoInstrucao2,
                SeuNumero = documento.NumeroControle,
                NossoNumero = ObterNossoNumero(documento),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", ""),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep?.RemoverAcentos()?.RemovaSimbolos(),
                Bairro = documento.Sacado.BairroDoFavorecido?.EmMaiusculo()?.RemoverAcentos()?.RemovaSimbolos(),
                Cidade = documento.Sacado.Cidade?.EmMaiusculo()?.RemoverAcentos()?.RemovaSimbolos(),
                Estado = documento.Sacado.Uf?.RemoverAcentos().EmMaiusculo(),
                DataLimiteDesconto = documento.ValorDesconto > decimal.Zero?documento.DataVencimento.ToString("ddMMyy"):"",
                ValorDesconto = documento.ValorDesconto,
                Especie = ObterEspecie(documento),
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorJurosDia = documento.JurosPorDia,
                ValorAbatimento = documento.ValorAbatimento,
                Carteira = ContaCorrenteCobranca.OutrasInformacoes2,
                CodigoDoBanco = "604",
                Moeda = ObterMoedaBancoIndustrial(documento.Moeda)
            };
            
            // PreencherProtesto must run after the initializer, because it reads the Instrucao1
            // and Instrucao2 already copied from the document.
            PreencherDesconto1(registroDetalhe1,documento);
            PreencherMulta(registroDetalhe1,documento);
            PreencherJuros(registroDetalhe1,documento);
            PreencherProtesto(registroDetalhe1, documento);
            PreencherSacadorAvalista(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        /// <summary>
        /// Any TipoDocumento other than "99" passes through unchanged. A "99" becomes "12" when
        /// ModeloDaNota is 46, and "01" otherwise.
        /// </summary>
        private static string ObterEspecie(DocumentoCobranca documento)
        {
            if (documento.TipoDocumento != TipoDeDocumentoOutros)
                return documento.TipoDocumento;

            return documento.ModeloDaNota == CodigoModeloNfse ?
                EspecieDuplicataDeServico :
                EspecieDuplicata;
        }

        /// <summary>
        /// Converts moeda with To&lt;int&gt;() and maps 2→"2", 8→"5", 5→"3" and 15→"6". Any other
        /// number gives "0".
        /// </summary>
        private string ObterMoedaBancoIndustrial(string moeda)
        {
            switch (moeda.To<int>())
            {
                case 2:
                    return "2";
                case 8:
                    return "5";
                case 5:
                    return "3";
                case 15:
                    return "6";
                default:
                    return "0";
            } 
        }

        /// <summary>
        /// Sends "0" when the bank prints the boleto or generates the nosso número and AcaoRemessa
        /// is "01". In every other case it sends the document's NossoNumero after RemovaSimbolos.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            return (documento.BancoEmiteBoleto || 
                    documento.BancoGeraNossoNumero) 
                   && ContaCorrenteCobranca.AcaoRemessa == EspecieDuplicata?
                Zero.ToString():
                documento.NossoNumero.RemovaSimbolos();
        }

        /// <summary>
        /// Uses only the first discount message aimed at Remessa or BoletoERemessa. Its date, as
        /// ddMMyy, and its value replace the initializer's defaults.
        /// </summary>
        private void PreencherDesconto1(BancoIndustrialCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var tiposDestinos = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var mensagem = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && tiposDestinos.Contains(m.DestinoEnum));
            if (mensagem == null)
                return;
            registroDetalhe1.DataLimiteDesconto = mensagem.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagem.Valor;
            
        }
        /// <summary>
        /// Puts protest instruction "94" in the first free slot. An empty Instrucao1 takes it.
        /// Otherwise an empty Instrucao2 takes it, but only when Instrucao1 is not already "94".
        /// When both slots are used, neither changes, yet the protest days are still written.
        /// </summary>
        private void PreencherProtesto(BancoIndustrialCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var tiposDestinos = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var codigosFixos = new List<string>
            {
                "94"
            };
            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && tiposDestinos.Contains(x.DestinoEnum));
            if (mensagem == null) return;
            
            if (string.IsNullOrEmpty(registroDetalhe1.Instrucao1))
            {
                registroDetalhe1.Instrucao1 = "94";
            }
            else if (string.IsNullOrEmpty(registroDetalhe1.Instrucao2) && !codigosFixos.Contains(registroDetalhe1.Instrucao1))
            {
                registroDetalhe1.Instrucao2 = "94";
            }
                                        
            // Days are padded to at least two digits, e.g. 5 → "05".
            registroDetalhe1.DiasParaProtesto = mensagem.DiasAplicar.ToString("00");
        }

        /// <summary>
        /// When an interest message exists, its Valor replaces the document's JurosPorDia.
        /// Otherwise the initializer's value stays.
        /// </summary>
        private void PreencherJuros(BancoIndustrialCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var tiposDestinos = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && tiposDestinos.Contains(x.DestinoEnum));
            if (mensagem == null) return;
            registroDetalhe1.ValorJurosDia = mensagem.Valor;
        }

        //Prenchimento do Sacador - Avalista
        private void PreencherSacadorAvalista(BancoIndustrialCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // Without a guarantor, or with a guarantor whose name is null, the field keeps
            // whatever the record's default is.
            if (documento.SacadorAvalista?.Nome == null)
                return;

            registroDetalhe1.SacadorAvalistaEComplemento = documento.SacadorAvalista?.Nome?.EmMaiusculo();
        }

        /// <summary>
        /// Joins the address as "TYPE STREET, NUMBER - COMPLEMENT", with each part uppercased and
        /// stripped of accents and symbols, and null parts left empty. The separators stay even
        /// when parts are missing. For example, "Rua", "Flores", "10" and no complement give "RUA
        /// FLORES, 10 -" after trimming.
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var enderecoCompleto =
                $"{documento.Sacado.TipoDeEndereco?.EmMaiusculo()?.RemoverAcentos()?.RemovaSimbolos()} " +
                $"{documento.Sacado.Endereco?.EmMaiusculo()?.RemoverAcentos()?.RemovaSimbolos()}, " +
                $"{documento.Sacado?.NumeroDoEndereco?.EmMaiusculo()?.RemoverAcentos()?.RemovaSimbolos()} - " +
                $"{documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo()?.RemoverAcentos()?.RemovaSimbolos()}";
            
            enderecoCompleto = enderecoCompleto.Trim().TrimStart();
            return enderecoCompleto;
        }

        /// <summary>
        /// With no fine message, the code is NaoTemMulta. Otherwise the message's CodigoInstrucao
        /// becomes the code. A percentage code sends Percentual with four decimals, and any other
        /// code sends Valor with two, both passed through RemovaSimbolos.
        /// </summary>
        private void PreencherMulta(BancoIndustrialCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var tiposDestinos = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && tiposDestinos.Contains(x.DestinoEnum)); 
            if (mensagem == null)
            {
                registroDetalhe1.CodigoMulta = TipoMultaEnum.NaoTemMulta.To<int>().ToString();
                return;
            }
            
            registroDetalhe1.CodigoMulta = mensagem.CodigoInstrucao;
            registroDetalhe1.PercentualMulta = mensagem.CodigoInstrucao.To<int>() == TipoMultaEnum.Percentual.To<int>() ? 
                mensagem.Percentual.ToString("N4").RemovaSimbolos() : 
                mensagem.Valor.ToString("N2").RemovaSimbolos();
            registroDetalhe1.DiasAplicarMulta = mensagem.DiasAplicar.ToString("00");
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailler = ObterTrailer();
            listaDeRegistros.Add(trailler);
        }

        /// <summary>
        /// Drawn last, so its sequence number counts every record in the file, itself included.
        /// </summary>
        private BancoIndustrialCob400Trailer ObterTrailer()
        {
            var trailer = new BancoIndustrialCob400Trailer
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return trailer;
        }

        /// <summary>
        /// On a fresh instance this is built first and therefore numbered 1. DataGeracao is the
        /// local date when the file is generated.
        /// </summary>
        private BancoIndustrialCob400Header ObterRegistroHeaderArquivo() =>
            new()
            {
                Banco = "604",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = EspecieDuplicata,
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.RemoverAcentos().EmMaiusculo(),
                NomeDoBanco = "BCO INDUSTRIAL",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

        /// <summary>
        /// Pre-increment, so the first call returns 1 and each later call returns one more.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            return ++SequencialRegistroArquivo;
        }

        /// <summary>
        /// Cnpj maps to "2", Cpf to "1", and anything else to "0". The company field keeps the
        /// string, while the payer field converts it to int.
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
