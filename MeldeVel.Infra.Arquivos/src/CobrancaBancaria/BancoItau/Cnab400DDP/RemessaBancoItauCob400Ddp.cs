/*
 * Builds the remittance for the CNAB400 discount layout as a flat list of FileHelpers records: a
 * header, then for each billing document a type 1 detail and an optional type 5 email record, and
 * finally a trailer. Account-level data comes from ContaCorrenteCobranca and document-level data
 * from each DocumentoCobranca. SequencialRegistroArquivo is the shared state: each record takes
 * the next number while it is built, so the order of construction sets the numbering. For that
 * reason the header must be built first and the trailer last, and the trailer's number then equals
 * the total record count.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400DDP.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using FileHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400DDP
{
    public class RemessaBancoItauCob400Ddp : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// AcaoRemessa is compared with this value to decide whether the email record is written
        /// and whether NossoNumero is filled.
        /// </summary>
        private const string AcaoRemessaEntradaTitulo = "01";
        /// <summary>
        /// Starts at 0 on a new instance and only ObterSequencialRegistroNoArquivo changes it.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoItauCob400Ddp()
        {
            LayoutBancario = new BancoItauCob400DdpLayout();
        }

        /// <summary>
        /// The engine is given the header, type 1, type 5 email record and trailer types.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(typeof(BancoItauCob400DdpHeader), typeof(BancoItauCob400DdpDetalhe1), typeof(BancoItauCob400DdpDetalhe5), typeof(BancoItauCob400DdpTrailer));
        /// <summary>
        /// Example: with two documents where only the first qualifies for email, the header gets 1,
        /// detail 2, email 3, detail 4, trailer 5. Changing the call order would change these
        /// numbers.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);
            return listaDeRegistros;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailer = ObterTrailer();
            listaDeRegistros.Add(trailer);
        }
        /// <summary>
        /// Called after all detail records, so its sequence number counts every record, the trailer
        /// included.
        /// </summary>
        private BancoItauCob400DdpTrailer ObterTrailer()
        {
            var registroTrailer = new BancoItauCob400DdpTrailer()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };
            return registroTrailer;
        }
        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // The type 1 record is built before the type 5 record, so an email record is numbered
            // right after its own detail.
            foreach (var documentoCobranca in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documentoCobranca);
                listaDeRegistros.Add(registroDetalhe1);


                var detalhe5 = ObterRegistroDetalhe5OpcionalEmail(documentoCobranca);
                if (detalhe5 != null)
                    listaDeRegistros.Add(detalhe5);
            }
        }

        /// <summary>
        /// All three early returns come before the counter is advanced, so a skipped email record
        /// leaves no gap in the numbering. The record is written only for action "01", only when
        /// BancoEnviaBoletoPorEmail is true, and only when an email address is present.
        /// </summary>
        private BancoItauCob400DdpDetalhe5 ObterRegistroDetalhe5OpcionalEmail(DocumentoCobranca documento)
        {
            if (ContaCorrenteCobranca.AcaoRemessa != AcaoRemessaEntradaTitulo) return null;
            if (documento.BancoEnviaBoletoPorEmail == false) return null;
            if (string.IsNullOrEmpty(documento.Sacado.EnderecoDeEmail)) return null;

            var registro = new BancoItauCob400DdpDetalhe5()
            {
                EmailDoPagador = documento.Sacado.EnderecoDeEmail,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };
            return registro;
        }

        /// <summary>
        /// The sequence number is taken inside the initializer, so it is fixed before NossoNumero
        /// and the instructions are filled in afterwards.
        /// </summary>
        private BancoItauCob400DdpDetalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            BancoItauCob400DdpDetalhe1 registro = new BancoItauCob400DdpDetalhe1()
            {
                EmpresaTipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                EmpresaInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos(),
                Banco = ContaCorrenteCobranca.Banco,
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),

                SeuNumero = documento.NumeroControle,
                NumeroCarteira = documento.Carteira,
                CarteiraTipo = ContaCorrenteCobranca.Carteira.Tipo,
                CarteiraDesconto = ContaCorrenteCobranca.Carteira.Codigo,
                Ocorrencia = ContaCorrenteCobranca.AcaoRemessa,
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDocumento = documento.NumeroDocumento,
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Bairro = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = documento.Sacado.Cep.RemovaSimbolos().EmMaiusculo(),
                Cidade = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Estado = documento.Sacado.Uf.RemovaSimbolos().RemoverAcentos().EmMaiusculo(),
                Especie = documento.TipoDocumento,
                NomeSacadorAvalista = documento.SacadorAvalista?.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), 
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            // NossoNumero is left unset only for an "01" action where the bank either emits the
            // boleto or generates the number. Example: action "02" always copies NossoNumero, and
            // action "01" with BancoGeraNossoNumero true leaves it empty.
            if (!(documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) || AcaoRemessaEntradaTitulo != ContaCorrenteCobranca.AcaoRemessa)
                registro.NossoNumero = documento.NossoNumero.RemovaSimbolos();

            // The default protest is applied first, so the instruction codes checked next can
            // overwrite DiasProtestoDevolucao.
            PreencherProtestoPadrao(registro, documento);
            PreencherInstrucaoProtestoBaixaNegativacao(documento, registro);
            return registro;
        }

        /// <summary>
        /// Each check looks at both instruction codes and treats a null code as "", and a later
        /// match overwrites an earlier one. Example: codes "02" and "66" with
        /// DiasParaBaixaDevolucao 10 and DiasProtesto 5 end with "5".
        /// </summary>
        private void PreencherInstrucaoProtestoBaixaNegativacao(DocumentoCobranca documento, BancoItauCob400DdpDetalhe1 detalhes1)
        {
            var codigosProtesto = new List<string> { "34", "35" };
            // Protest days are copied only when MensagemDeProtesto is false and the day count is
            // positive.
            if (documento.MensagemDeProtesto == false && documento.DiasProtesto > 0
                && (codigosProtesto.Contains(documento.CodigoInstrucao1 ?? "") || codigosProtesto.Contains(documento.CodigoInstrucao2 ?? "")))
            {
                detalhes1.DiasProtestoDevolucao = documento.DiasProtesto.ToString();
            }

            var codigosBaixa = new List<string> { "02", "03" };
            if (documento.DiasParaBaixaDevolucao > 0 && (codigosBaixa.Contains(documento.CodigoInstrucao1 ?? "") || codigosBaixa.Contains(documento.CodigoInstrucao2 ?? "")))
            {
                detalhes1.DiasProtestoDevolucao = documento.DiasParaBaixaDevolucao.ToString();
            }

            var codigosNegativacao = new List<string> { "66" };
            if (documento.DiasProtesto > 0 && (codigosNegativacao.Contains(documento.CodigoInstrucao1 ?? "") || codigosNegativacao.Contains(documento.CodigoInstrucao2 ?? "")))
            {
                detalhes1.DiasProtestoDevolucao = documento.DiasProtesto.ToString();
            }

        }

        /// <summary>
        /// Instrucao1 is always set to "10" first. Only the first protest-type message meant for
        /// BoletoERemessa or Remessa counts, and when one exists it switches Instrucao1 to "09" and
        /// copies that message's DiasAplicar.
        /// </summary>
        private void PreencherProtestoPadrao(BancoItauCob400DdpDetalhe1 detalhes1, DocumentoCobranca documento)
        {
            var destinos = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var mensagem = documento.Mensagens
                .Where(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinos.Contains(x.DestinoEnum))
                .FirstOrDefault();

            detalhes1.Instrucao1 = "10";
            if (mensagem == null) return;

            var dia = "09";
            detalhes1.Instrucao1 = dia;
            detalhes1.DiasProtestoDevolucao = mensagem.DiasAplicar.ToString();
        }

        /// <summary>
        /// The seven parts are joined with string.Concat, which treats a null part as empty.
        /// Example: if the parts come through as RUA, FLORES, 10 and null, the result is "RUA
        /// FLORES, 10 -", because Trim removes the trailing space but keeps the dash.
        /// </summary>
        private string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var endereco = new string[7];
            endereco[0] = documento.Sacado.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            endereco[1] = " ";
            endereco[2] = documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            endereco[3] = ", ";
            endereco[4] = documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            endereco[5] = " - ";
            endereco[6] = documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            var enderecoSacado = string.Concat(endereco).Trim();
            enderecoSacado = enderecoSacado.TrimStart();
            return enderecoSacado;
        }

        /// <summary>
        /// Cnpj maps to "2" and Cpf to "1"; any other value falls through to "0".
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
            }

            return "0";
        }

        #region [Adicione registros basseados nas informacoes na conta corrente]
        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var headerDoArquivoDeRetorno = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(headerDoArquivoDeRetorno);
        }
        /// <summary>
        /// The company name comes from the first document's custom field whose name matches
        /// CampoNomeCedenteRemessa, compared in upper case. If there are no documents, no such
        /// field exists or its value is empty, Cedente.Nome is used instead.
        /// </summary>
        private BancoItauCob400DdpHeader ObterRegistroHeaderArquivo()
        {
            var documentoCobranca = ContaCorrenteCobranca.DocumentosCobranca.FirstOrDefault();
            var campos = documentoCobranca?.MeusCampos.FirstOrDefault(x =>
                x.Nome?.EmMaiusculo() == ContaCorrenteCobranca.CampoNomeCedenteRemessa.EmMaiusculo());
            var cedente = string.IsNullOrEmpty(campos?.Valor?.ToString())
                ? ContaCorrenteCobranca.Cedente.Nome
                : campos.Valor?.ToString().EmMaiusculo();

            BancoItauCob400DdpHeader header;
            header = new BancoItauCob400DdpHeader()
            {
                Banco = "341",
                Operacao = Arquivos.EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "EMPRESTIMO",
                TipoDeServico = "04",
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = cedente.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BANCO ITAU SA".EmMaiusculo(),
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };
            return header;
        }
        /// <summary>
        /// The pre-increment makes the first call return 1, and every later call returns one more
        /// than the previous call.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            return ++SequencialRegistroArquivo;
        }
        #endregion
    }
}
