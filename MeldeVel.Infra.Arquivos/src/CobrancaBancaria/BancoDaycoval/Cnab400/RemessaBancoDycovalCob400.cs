/*
 * Builds the ordered record list for a Banco Daycoval CNAB400 collection remittance file. The list
 * holds one header, then for each collection document of the account a type-1 detail and an
 * optional invoice record, then a trailer. A FileHelpers MultiRecordEngine that knows the four
 * record classes writes the list. Every record takes its SequencialArquivo from one counter that
 * rises by one per record, so build order fixes the numbering: with one document carrying an
 * invoice, the header is 1, the detail 2, the invoice 3 and the trailer 4.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoDaycoval.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoDaycoval.Cnab400
{
    public class RemessaBancoDycovalCob400 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Its ToString() gives "0", which is written as the nosso número when the bank assigns the
        /// number.
        /// </summary>
        private const int Zero = 0;

        /// <summary>
        /// Shared record counter; it starts at 0 for a new instance and is only advanced by
        /// ObterSequencialRegistroNoArquivo.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoDycovalCob400()
        {
            this.LayoutBancario = new BancoDycovalCob400Layout();
        }

        /// <summary>
        /// Lists every record class CrieListaDeRegistros can put in the list, so the engine can
        /// write each object by its type.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(
            typeof(BancoDycovalCob400Header),
            typeof(BancoDycovalCob400Detalhe1),
            typeof(BancoDycovalCob400Detalhe4),
            typeof(BancoDycovalCob400Trailer)
        );

        /// <summary>
        /// Header, details and trailer must be added in this order, because each builder draws the
        /// next sequence number as it runs and the trailer must get the last one.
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
            var registroHeaderArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeaderArquivo);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (var documento in this.ContaCorrenteCobranca.DocumentosCobranca)
            {
                // The detail record is built before the invoice record, so its sequence number is
                // the lower of the two.
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);
                var registroDetalhe2NotaFiscal = ObterRegistroDeltalhe2NotaFiscal(documento);
                if (registroDetalhe2NotaFiscal != null)
                    listaDeRegistros.Add(registroDetalhe2NotaFiscal);
            }
        }

        private BancoDycovalCob400Detalhe4 ObterRegistroDeltalhe2NotaFiscal(DocumentoCobranca documento)
        {
            // Only the first invoice of a document is sent; a document without invoices produces
            // no extra record.
            var notaFiscal = documento.NotasFiscais.FirstOrDefault();
            if (notaFiscal == null)
                return null;

            var registroDetalhe2 = new BancoDycovalCob400Detalhe4
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NotaFiscal = notaFiscal.Numero,
                ValorNota = notaFiscal.ValorNota,
                DataEmissao = notaFiscal.DataEmissao,
                ChaveAcesso = notaFiscal.Chave
            };
            return registroDetalhe2;
        }

        private BancoDycovalCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Initializer assignments run in textual order, so SequencialArquivo is drawn after
            // the address fields and before any invoice record of the same document. The payer
            // type is "01" for CPF and "02" for any other type. DataLimiteDesconto starts as the
            // due date in ddMMyy when ValorDesconto is above zero, otherwise empty. DiasProtesto 5
            // becomes "05", "_" in the document number becomes "-", and Moeda is "2" for foreign
            // currency, otherwise "0".
            var registroDetalhe1 = new BancoDycovalCob400Detalhe1
            {
                CodigoDoBanco = this.ContaCorrenteCobranca.Banco,
                CodigoInscricao = ObterTipoInscricaoCedenteOuSacadorAvalista(documento),
                NumeroDaInscricao = ObterInscricaoCedenteOuSacadorAvalista(documento).RemovaSimbolos(),
                CodigoDaEmpresa = this.ContaCorrenteCobranca.CodigoConvenio,
                Ocorrencia = this.ContaCorrenteCobranca.AcaoRemessa,
                SeuNumero = documento.NumeroControle,
                NossoNumero = ObterNossoNumero(documento),
                NossoNumero2 = ObterNossoNumero2(documento),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = (int)documento.Sacado.TipoDeInscricao == (int)EnumTipoDeInscricaoGenerico.Cpf ? "01" : "02",
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),

                Endereco = ObterEnderecoCompletoSacado(documento),

                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > decimal.Zero ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDoDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorAbatimento = documento.ValorAbatimento,
                Cidade = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Bairro = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Uf = documento.Sacado.Uf.EmMaiusculo(),
                NumeroDoDocumento = documento.NumeroDocumento.Replace("_", "-"),
                PrazoProtesto = documento.DiasProtesto.ToString("00"),
                Aceite = documento.Aceito,
                Moeda = documento.MoedaEstrangeira ? "2" : "0",
                SacadorAvalista = ObterSacadoravalista(documento),
                CodigoRemessa = this.ContaCorrenteCobranca.OutrasInformacoes2
            };

            // Instruction codes replace the record's initial value only when the document has a
            // non-empty one.
            if ( !string.IsNullOrEmpty(documento.CodigoInstrucao1))
            {
                registroDetalhe1.CodigoInstrucao1 = documento.CodigoInstrucao1;
            }

            if (!string.IsNullOrEmpty(documento.CodigoInstrucao2))
            {
                registroDetalhe1.CodigoInstrucao2 = documento.CodigoInstrucao2;
            }
            // Runs after the initializer, so a qualifying discount message overrides the discount
            // date and value taken from the document.
            PreencherDescontos(registroDetalhe1, documento);
            PreencherDadosDeJuros(registroDetalhe1, documento);
            return registroDetalhe1;
        }

        /// <summary>
        /// A sacador avalista with a non-empty CNPJ/CPF takes precedence over the cedente.
        /// ObterInscricaoCedenteOuSacadorAvalista uses the same test, so the type and the number
        /// come from the same party.
        /// </summary>
        private string ObterTipoInscricaoCedenteOuSacadorAvalista(DocumentoCobranca documento)
        {
            return !string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf)
                ? ObterTipoInscricaoSacadorAvalista(documento.SacadorAvalista.TipoDeInscricao)
                : ObterTipoInscricaoCedente(documento.Cedente.TipoDeInscricao); 
        }

        /// <summary>
        /// Used only when EhCodigoRemessa4 is true: leading zeros are trimmed and the number is
        /// padded back to 13 digits, so "000456" becomes "0000000000456".
        /// </summary>
        private string ObterNossoNumero2(DocumentoCobranca documento)
        {
            return EhCodigoRemessa4()
                ? documento.NossoNumero.RemovaSimbolos().TrimStart('0').PadLeft(13, '0')
                : null;
        }

        /// <summary>
        /// A substring test, so any OutrasInformacoes2 containing the digit 4, such as "4" or "14",
        /// selects the NossoNumero2 path.
        /// </summary>
        private bool EhCodigoRemessa4()
        {
            return this.ContaCorrenteCobranca.OutrasInformacoes2.Contains("4");
        }

        /// <summary>
        /// The counterpart of ObterNossoNumero2: code-4 remittances leave this field null.
        /// Otherwise "0" is sent when the bank issues the boleto or generates the number and the
        /// action is "01". In every other case the document's own number, without symbols, is sent.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            if (EhCodigoRemessa4())
                return null;

            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && this.ContaCorrenteCobranca.AcaoRemessa == "01"
                ? Zero.ToString()
                : documento.NossoNumero.RemovaSimbolos();
        }

        private string ObterSacadoravalista(DocumentoCobranca documento)
        {
            // The null-conditional chain returns an empty string when the document or its sacador
            // avalista is null.
            return documento?.SacadorAvalista?.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos() ?? string.Empty;
        }

        private void PreencherDadosDeJuros(BancoDycovalCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // Only the first Juros message aimed at the remittance, alone or together with the
            // boleto, is used; without one, ValorJurosDia keeps its initial value.
            var tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Juros };
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagem = documento.Mensagens.FirstOrDefault(x => tiposDeMensagens.Contains(x.TipoEnum) &&
                                                                   destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem == null) return;
            registroDetalhe1.ValorJurosDia = mensagem.Valor;
        }

        private void PreencherDescontos(BancoDycovalCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Desconto };
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagem = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) &&
                                                              destinoMensagenm.Contains(x.DestinoEnum)).ToList();
            if (mensagem.Count() == 0) return;
            // Only the first matching message is checked. If its Codigo is 0 or less, the discount
            // taken from the document stays, even when a later message has a positive code.
            var primeiroDesconto = mensagem.FirstOrDefault();

            if (primeiroDesconto != null && primeiroDesconto.Codigo > 0)
            {
                registroDetalhe1.DataLimiteDesconto = primeiroDesconto.Data.ToString("ddMMyy");
                registroDetalhe1.ValorDoDesconto = primeiroDesconto.Valor; 
            }
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Joins address type, street, number and complement with fixed separators, then trims
            // both ends; "RUA", "FLORES", "10" and an empty complement give "RUA FLORES, 10 -".
            var enderecoCompleto = string.Concat(documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), " ", documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ", ", documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), " - ", documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()).Trim();
            enderecoCompleto = enderecoCompleto.TrimStart();

            return enderecoCompleto;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }

        private BancoDycovalCob400Trailer ObterTrailer()
        {
            // The trailer is built after every other record, so its sequence number equals the
            // number of records in the file, itself included.
            var bncoDycovalCob400Trailler = new BancoDycovalCob400Trailer
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return bncoDycovalCob400Trailler;
        }

        /// <summary>
        /// Fixed literals identify the bank and the service, and DataGeracao is the current date.
        /// Because it is built first, the header draws sequence number 1 on a new instance.
        /// </summary>
        private BancoDycovalCob400Header ObterRegistroHeaderArquivo() => new BancoDycovalCob400Header()
        {
            CodigoDoBanco = this.ContaCorrenteCobranca.Banco,
            NomeDoBanco = "BANCO DAYCOVAL",
            Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
            LiteralRemessa = "REMESSA",
            LiteralServico = "COBRANCA",
            TipoDeServico = "01",
            CodigoDaEmpresa = this.ContaCorrenteCobranca.CodigoConvenio,
            DataGeracao = DateTime.Today,
            NomeDaEmpresa = this.ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
        };

        private string ObterInscricaoCedenteOuSacadorAvalista(DocumentoCobranca documento)
        {
            return !string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf) ? 
                documento.SacadorAvalista.CnpjCpf : 
                documento.Cedente.CnpjCpf;
        }

        /// <summary>
        /// Sacador avalista codes are "03" for CPF and "04" for CNPJ; any other inscription type
        /// yields an empty string.
        /// </summary>
        private string ObterTipoInscricaoSacadorAvalista(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf: return "03";
                case EnumTipoDeInscricaoGenerico.Cnpj: return "04";
            }
            return string.Empty;
        }

        /// <summary>
        /// Cedente codes are "01" for CPF and "02" for CNPJ; any other inscription type yields an
        /// empty string.
        /// </summary>
        private string ObterTipoInscricaoCedente(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf: return "01";
                case EnumTipoDeInscricaoGenerico.Cnpj: return "02";
            }
            return string.Empty;
        }

        /// <summary>
        /// Pre-increment, so the first call returns 1 and each later call returns one more than the
        /// previous.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            var sequencial = ++SequencialRegistroArquivo;
            return sequencial;
        }
    }
}
