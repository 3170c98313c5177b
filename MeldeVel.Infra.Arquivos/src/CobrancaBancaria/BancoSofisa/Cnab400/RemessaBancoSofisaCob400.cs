/*
 * Builds a CNAB 400 collection remittance file for bank code 637 as an ordered list of record
 * objects, which a FileHelpers MultiRecordEngine writes out. The list holds a header, then for
 * each collection document a transaction record and, when the document has a drawer/guarantor
 * CPF/CNPJ, a drawer record, and finally a trailer. Every record takes its sequence number from
 * one counter on the instance, in the order the records are built. Transaction fields are first
 * copied from the document, then message-driven helpers may overwrite discount, interest and
 * instruction fields. The drawer record also carries the payer's address.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSofisa.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSofisa.Cnab400
{
    /// <summary>
    /// Remittance generator whose record list is built by CrieListaDeRegistros and rendered by the
    /// engine from CrieEngineDeGeracaoDoArquivo.
    /// </summary>
    internal class RemessaBancoSofisaCob400 : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// Running record counter. It starts at 0, so the first record built gets sequence 1. The
        /// header, transaction, drawer and trailer builders all share it.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoSofisaCob400()
        {
            LayoutBancario = new BancoSofisaCob400Layout();
        }

        /// <summary>
        /// The engine is given all five record classes that CrieListaDeRegistros can place in the
        /// list, including the 444 transaction variant.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(
                typeof(BancoSofisaCob400Header),
                typeof(BancoSofisaCob400RegistroTransacao),
                typeof(BancoSofisaCob400RegistroTransacao444),
                typeof(BancoSofisaCob400RegistroSacador),
                typeof(BancoSofisaCob400Trailer)
            );
        }

        /// <summary>
        /// Order matters because each record takes its sequence number when it is built. With two
        /// documents where only the second has a drawer, the header is 1, the transactions are 2
        /// and 3, the drawer is 4 and the trailer is 5.
        /// </summary>
        protected override System.Collections.IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailer(listaDeRegistros);
            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var headerArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(headerArquivo);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (var documentoCobranca in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroTransacao = ObterRegistroTransacao(documentoCobranca);
                listaDeRegistros.Add(registroTransacao);
                // The drawer record is built right after its transaction, so it takes the next
                // sequence number. It is null when the drawer has no CPF/CNPJ.
                var registroSacador = ObterRegistroSacador(documentoCobranca);
                if (registroSacador != null)
                    listaDeRegistros.Add(registroSacador);
            }
            
        }

        private void AdicioneTrailer(List<object> listaDeRegistros)
        {
            // Built last, so its sequence number equals the total record count, itself included.
            var trailer = new BancoSofisaCob400Trailer() {NumeroSequencial = ObterSequenciaRegistro()};
            listaDeRegistros.Add(trailer);
        }

        private BancoSofisaCob400Header ObterRegistroHeaderArquivo()
        {
            var header = new BancoSofisaCob400Header()
            {
                CodigoServico = "01",
                LiteralServico = "COBRANCA", 
                CodigoRegistro = "0",
                CodigoRemessa = "1",
                LiteralRemessa = "REMESSA", 
                CodigoEmpresa = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos(),
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoBanco = "637",
                NomeBanco = "BANCO SOFISA SA",
                DataGravacao = DateTime.Today,
                NumeroSequencial = ObterSequenciaRegistro(),
            };
            return header;
        }

        private BancoSofisaCob400RegistroTransacao ObterRegistroTransacao(DocumentoCobranca documento)
        {
            // Documents flagged to carry invoice data use the 444 variant with the first invoice
            // key. The key is an empty string when the invoice list is null or empty.
            var registroTransacao = !documento.GerarRegistroNotaFiscalNaRemessa
                ? new BancoSofisaCob400RegistroTransacao()
                : new BancoSofisaCob400RegistroTransacao444()
                {
                    ChaveNfe = documento.NotasFiscais?.FirstOrDefault()?.Chave ?? string.Empty
                };
            registroTransacao.CodigoEmpresa = ContaCorrenteCobranca.CodigoConvenio.RemovaSimbolos().RemovaEspacos();
            registroTransacao.Aceite = documento.Aceito;
            registroTransacao.IdentificaoInscricaoEmpresa = ObterItentificacaoEmpresa(documento);
            // Depends on the line above: codes "03"/"04" take the drawer's number, any other code
            // takes the cedente's.
            registroTransacao.NumeroInscricaoEmpresa = ObterNumeroInscricaoCedenteOuSacado(documento, registroTransacao.IdentificaoInscricaoEmpresa);
            registroTransacao.CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa;
            registroTransacao.Instrucao1 = documento.CodigoInstrucao1;
            registroTransacao.Instrucao2 = documento.CodigoInstrucao2;
            // Spaces become hyphens, e.g. "NF 123" becomes "NF-123".
            registroTransacao.SeuNumero = documento.NumeroDocumento.Replace(" ", "-");
            registroTransacao.DataEmissao = documento.DataDocumento;
            registroTransacao.DataVencimento = documento.DataVencimento;
            registroTransacao.ValorDoTitulo = documento.ValorDocumento;
            registroTransacao.IdentificacaoInscricaoSacado = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao);
            registroTransacao.NumeroInscricaoSacado = documento.Sacado.CnpjCpf.RemovaSimbolos();
            registroTransacao.NomeSacado = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroTransacao.Logradouro = ObterEnderecoCompletoSacado(documento);
            registroTransacao.Cep = documento.Sacado.Cep?.RemoverAcentos().RemovaSimbolos();
            registroTransacao.Bairro = documento.Sacado.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroTransacao.Cidade = documento.Sacado.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroTransacao.Estado = documento.Sacado.Uf?.EmMaiusculo();
            // By default the discount date is the due date in ddMMyy when a discount exists,
            // otherwise empty. PreencherDesconto1 may later replace both date and value.
            registroTransacao.DataDesconto = (documento.ValorDesconto > decimal.Zero) ? documento.DataVencimento.ToString("ddMMyy") : "";
            registroTransacao.ValorDesconto = documento.ValorDesconto;
            registroTransacao.Especie = documento.TipoDocumento;
            // The sequence number is taken here, after the header and all earlier documents'
            // records.
            registroTransacao.NumeroSequencial = ObterSequenciaRegistro();
            registroTransacao.NossoNumero = ObterNossoNumero(documento);
            registroTransacao.JurosDia = documento.JurosPorDia;
            registroTransacao.Abatimento = documento.ValorAbatimento;
            registroTransacao.Carteira = documento.Carteira;
            registroTransacao.CodigoBanco = "637";
            registroTransacao.Moeda = ContaCorrenteCobranca.OutrasInformacoes2;
            registroTransacao.UsoDaEmpresa = documento.NumeroControle;
            // These run after the direct assignments on purpose: they overwrite DataDesconto,
            // ValorDesconto, JurosDia and the instruction codes when matching messages exist.
            PreencherDesconto1(registroTransacao, documento);
            PreencherMulta(registroTransacao, documento);
            PreencherJuros(registroTransacao, documento);
            PreencherProtesto(registroTransacao, documento);
            PreencherSacadorAvalista(registroTransacao, documento);
            return registroTransacao;
        }

        private void PreencherDesconto1(BancoSofisaCob400RegistroTransacao registroTransacao, DocumentoCobranca documento)
        {
            // Only messages aimed at the remittance, alone or together with the boleto, count. The
            // first matching discount message wins.
            var destinos = new List<DestinoMensagenEnum>() {DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};
            var desconto1 = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinos.Contains(m.DestinoEnum));
            if (desconto1 == null) return;
            registroTransacao.DataDesconto = desconto1.Data.ToString("ddMMyy");
            registroTransacao.ValorDesconto = desconto1.Valor;
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // The document's own number is sent only when the bank neither issues the boleto nor
            // generates the number. Leading zeros are stripped and the value is left-padded to 11
            // digits, e.g. "000123" becomes "00000000123". PadLeft does not shorten longer values.
            // Otherwise the result is "0".
            var nossoNumero = (!documento.BancoEmiteBoleto && !documento.BancoGeraNossoNumero)
                ? documento.NossoNumero.TrimStart('0').PadLeft(11, '0').RemovaSimbolos() 
                : decimal.Zero.ToString(CultureInfo.InvariantCulture);
            return nossoNumero;
        }

        private void PreencherMulta(BancoSofisaCob400RegistroTransacao registroTransacao, DocumentoCobranca documento)
        {
            var destinos = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var multa = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa &&destinos.Contains(x.DestinoEnum));
            if (multa == null)
            {
                // With no fine message, the code is the integer value of NaoTemMulta as text, and
                // the amount and days are left unset.
                registroTransacao.CodigoMulta = TipoMultaEnum.NaoTemMulta.To<int>().ToString();
                return;
            }
            registroTransacao.CodigoMulta = multa.CodigoInstrucao;
            // If the message's instruction code equals Percentual's integer value, the percentage
            // is formatted with four decimals. Otherwise the fixed value is formatted with two.
            // Either string then passes through RemovaSimbolos. Both use the current culture.
            registroTransacao.ValorOuTaxaDeMulta = multa.CodigoInstrucao.To<int>() == TipoMultaEnum.Percentual.To<int>() ?multa.Percentual.ToString("N4").RemovaSimbolos():multa.Valor.ToString("N2").RemovaSimbolos();
            // The day count is formatted with two digits, e.g. 5 becomes "05".
            registroTransacao.DiasParaAplicarMulta = multa.DiasAplicar.ToString("00");

        }

        private void PreencherJuros(BancoSofisaCob400RegistroTransacao registroTransacao, DocumentoCobranca documento)
        {
            var destinos = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var juros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinos.Contains(x.DestinoEnum));
            if (juros == null) return;
            // A matching interest message replaces the JurosPorDia value set earlier.
            registroTransacao.JurosDia = juros.Valor;
        }

        private void PreencherProtesto(BancoSofisaCob400RegistroTransacao registroTransacao, DocumentoCobranca documento)
        {
            var destinos = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // The variable below holds the protest message despite its name.
            var codigosInstrucoesPreenchidasACadaDocumento = new List<string>() { "94" };
            var multa = documento.Mensagens.FirstOrDefault(
                x => x.TipoEnum == TipoMensagemEnum.Protesto && destinos.Contains(x.DestinoEnum));
            if (multa is null) return;

            // Protest code "94" goes into the first free instruction slot. It goes into Instrucao2
            // only if Instrucao1 is not already "94", so the code never appears twice. If both
            // slots are taken, no code is added, but the protest days are still set.
            if (string.IsNullOrEmpty(registroTransacao.Instrucao1))
            {
                registroTransacao.Instrucao1 = "94";
            }
            else if (string.IsNullOrEmpty(registroTransacao.Instrucao2) && !codigosInstrucoesPreenchidasACadaDocumento.Contains(registroTransacao.Instrucao1))
            {
                registroTransacao.Instrucao2 = "94";
            }
            registroTransacao.DiasParaProtesto = multa.DiasAplicar.ToString("00");
        }

        private void PreencherSacadorAvalista(BancoSofisaCob400RegistroTransacao registroTransacao, DocumentoCobranca documento)
        {
            // Skipped when there is no drawer or the drawer has no name.
            if (documento.SacadorAvalista?.Nome == null) return;
            registroTransacao.SacadorOuAvalista = documento.SacadorAvalista?.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        /// <summary>
        /// Maps the inscription type to the record code: CNPJ gives "02", CPF gives "01", anything
        /// else gives "00".
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "02";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "01";
                default:
                    return "00";
            }
        }
        
        /// <summary>
        /// Cedente codes are "01" (CPF) or "02" (CNPJ). When the drawer has a CPF/CNPJ, the codes
        /// become "03" (CPF) or "04" (CNPJ), and these decide whose number is sent.
        /// </summary>
        private string ObterItentificacaoEmpresa(DocumentoCobranca documento)
        {
            if (string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf))
                return documento.Cedente.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj ? "02" : "01";
            return documento.SacadorAvalista.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj ? "04" : "03";
        }

        private string ObterNumeroInscricaoCedenteOuSacado(DocumentoCobranca documentoCobranca, string tipoInscricao)
        {
            return tipoInscricao == "04" || tipoInscricao == "03"
                ? documentoCobranca.SacadorAvalista.CnpjCpf?.RemovaSimbolos()
                : documentoCobranca.Cedente.CnpjCpf?.RemovaSimbolos();
        }

        /// <summary>
        /// Joins address type, street, number and complement with single spaces. Trim removes the
        /// outer spaces when the first or last part is empty. An empty middle part still leaves two
        /// spaces together.
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var endereco = new string[7];
            endereco[0] = documento.Sacado?.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            endereco[1] = " ";
            endereco[2] = documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            endereco[3] = " ";
            endereco[4] = documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            endereco[5] = " ";
            endereco[6] = documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos();

            var enderecoCompleto = string.Concat(endereco).Trim();
            enderecoCompleto = enderecoCompleto.TrimStart(Array.Empty<char>());
            return enderecoCompleto;
        }

        /// <summary>
        /// Returns null, consuming no sequence number, when the drawer has no CPF/CNPJ. The
        /// inscription comes from the drawer, but the address, CEP, district, city and state come
        /// from the payer.
        /// </summary>
        private BancoSofisaCob400RegistroSacador ObterRegistroSacador(DocumentoCobranca documento)
        {
            if (string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf)) return null;
            var registro = new BancoSofisaCob400RegistroSacador()
            {
                CodigoInscricao = ObterTipoDeInscricao(documento.SacadorAvalista.TipoDeInscricao),
                NumeroInscricao = documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos(),
                Logradouro = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep?.RemoverAcentos().RemovaSimbolos(),
                Bairro = documento.Sacado.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = documento.Sacado.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Estado = documento.Sacado.Uf?.EmMaiusculo(),
                NumeroSequencial = ObterSequenciaRegistro()
            };
            return registro;
        }
        
        /// <summary>
        /// Pre-increment, so the first call returns "1" and each later call returns one more.
        /// </summary>
        private string ObterSequenciaRegistro()
        {
            return (++SequencialRegistroArquivo).ToString();
        }
    }
}
