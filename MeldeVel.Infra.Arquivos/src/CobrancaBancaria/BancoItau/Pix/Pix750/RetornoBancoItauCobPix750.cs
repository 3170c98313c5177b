/*
 * Reads an Itaú Pix return file of 750-column records and turns it into the charge occurrences of
 * the shared ContaCorrenteCobranca. A MultiRecordEngine calls RecordSelector for each line, which
 * picks the record class from the line's leading characters or throws.
 * ConvertaListaDeRegistrosEmOcorrenciaCobranca then clears the occurrence list and takes file data
 * from the header. It builds one occurrence per type-1 detail, enriched with Pix data from the
 * type-2 and type-3 details that follow it. After those it adds one paid occurrence per type-5
 * detail, while a single progress counter runs across both passes.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Pix.Pix750.Registros.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Pix.Pix750
{
    public class RetornoBancoItauCobPix750 : BaseLeitorDeArquivosCobranca
    {
        public RetornoBancoItauCobPix750()
        {
            // PreencheListaDeRegistro casts this layout to ILayoutDeCobranca, so any replacement
            // must implement that interface or the cast throws.
            LayoutBancario = new BancoItauCobPix750Layout();
        }

        /// <summary>
        /// The selector may only return types registered here, so adding a record kind means adding
        /// it both to this list and to RecordSelector.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
            new MultiRecordEngine(new RecordTypeSelector(RecordSelector),
                typeof(BancoItauCobPix750HeaderRetorno),
                typeof(BancoItauCobPix750Detalhe1Retorno),
                typeof(BancoItauCobPix750Detalhe2Retorno),
                typeof(BancoItauCobPix750Detalhe3Retorno),
                typeof(BancoItauCobPix750Detalhe5Retorno),
                typeof(BancoItauCobPix750TrailerRetorno)
                );

        /// <summary>
        /// Header and trailer are tested before the details. Any line that matches no test throws
        /// and stops the read, so unknown record kinds are never skipped silently.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeadersTrailers(recordString, out var type))
                return type;

            if (ValidaDetalhes(recordString, out var type1))
                return type1;

            throw new Exception($"Não foi possível identificar o registro do arquivo para a linha [{recordString}]");
        }

        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(BancoItauCobPix750HeaderRetorno);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BancoItauCobPix750TrailerRetorno);
                return true;
            }

            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForDetalhe1(recordString))
            {
                type1 = typeof(BancoItauCobPix750Detalhe1Retorno);
                return true;
            }

            if (SeForDetalhe2(recordString))
            {
                type1 = typeof(BancoItauCobPix750Detalhe2Retorno);
                return true;
            }

            if (SeForDetalhe3(recordString))
            {
                type1 = typeof(BancoItauCobPix750Detalhe3Retorno);
                return true;
            }

            if (SeForDetalhe5(recordString))
            {
                type1 = typeof(BancoItauCobPix750Detalhe5Retorno);
                return true;
            }

            type1 = null;
            return false;
        }

        private static bool SeForHeaderDoArquivo(string recordString)
        {
            // The Substring calls run only after StartsWith succeeds, because && short-circuits.
            // Even then, a matching line shorter than 34 characters makes Substring throw. The
            // ISPB looked up for bank code "341" must sit in columns 27 to 34, and if the lookup
            // yields null the line is compared with "".
            return
                recordString.StartsWith($"{"0"}{EnumTipoDeArquivo.Retorno.To<int>()}RETORNO")
                && recordString.Substring(11, 3).Equals("PIX")
                && recordString.Substring(26, 8).Equals(BancoIspb.ObterPor("341").CodigoIspb ?? "");
        }

        private static bool SeForTrailerDoArquivo(string recordString)
        {
            // The trailer needs both the "9"-plus-return-type prefix and "02" in the third and
            // fourth characters.
            return recordString.StartsWith($"{"9"}{EnumTipoDeArquivo.Retorno.To<int>()}")
                && recordString.Substring(2, 2).Equals("02");
        }

        private static bool SeForDetalhe1(string recordString)
        {
            // A detail 1 starts with "1" followed by "01" or "02"; details 2 and 3 use the same
            // two suffixes after their own digit.
            return recordString.StartsWith($"101") || recordString.StartsWith($"102");
        }

        private static bool SeForDetalhe2(string recordString)
        {
            return recordString.StartsWith($"201") || recordString.StartsWith($"202");
        }

        private static bool SeForDetalhe3(string recordString)
        {
            return recordString.StartsWith($"301") || recordString.StartsWith($"302");
        }

        private static bool SeForDetalhe5(string recordString)
        {
            // Only the first character is checked, so any line starting with "5" that was not
            // claimed earlier becomes a detail 5.
            return recordString.StartsWith($"5");
        }

        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso = null)
        {
            // Clearing first keeps a second read on the same instance from piling up occurrences
            // from the previous file.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();

            var header = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoItauCobPix750HeaderRetorno)).Cast<BancoItauCobPix750HeaderRetorno>().FirstOrDefault();

            // Without a header, the file date, bank and file name keep whatever values they had
            // before.
            if (header != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = header.DataGeracao;
                // Path.GetFileName keeps only the name, e.g. "C:\\ret\\pix.ret" becomes "pix.ret".
                ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = BancoIspb.ObterPorIspb(header.IspbRecebedor).Codigo;
            }

            var layoutCobranca = (ILayoutDeCobranca)LayoutBancario;

            // Passed by ref so that the type-5 pass continues counting where the type-1 pass
            // stopped.
            var progressoAtual = 0;

            // Type-1 occurrences are added before type-5 ones, so the resulting list keeps that
            // order.
            PreencherOcorrenciasRegistro1(listaDeRegistrosDoArquivo, ref progressoAtual, layoutCobranca, progresso);
            PreencherOcorrenciasRegistro5(listaDeRegistrosDoArquivo, ref progressoAtual, layoutCobranca, progresso);
        }

        /// <summary>
        /// Splits the parsed objects by exact runtime type, then builds one OcorrenciaCobranca per
        /// type-1 detail, in file order.
        /// </summary>
        private void PreencherOcorrenciasRegistro1(object[] listaDeRegistrosDoArquivo, ref int progressoAtual, ILayoutDeCobranca layoutCobranca, Action<int, int, string> progresso = null)
        {
            List<BancoItauCobPix750Detalhe1Retorno> registros1 = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoItauCobPix750Detalhe1Retorno)).Cast<BancoItauCobPix750Detalhe1Retorno>().ToList();
            List<BancoItauCobPix750Detalhe2Retorno> registros2 = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoItauCobPix750Detalhe2Retorno)).Cast<BancoItauCobPix750Detalhe2Retorno>().ToList();
            List<BancoItauCobPix750Detalhe3Retorno> registros3 = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoItauCobPix750Detalhe3Retorno)).Cast<BancoItauCobPix750Detalhe3Retorno>().ToList();

            var ocorrenciasBancarias = layoutCobranca.ObterOcorrenciaBancarias();

            var listaDeRegistros = registros1.Count;

            foreach (var detalhe1Retorno in registros1)
            {
                progressoAtual++;

                // A callback fires only on every 500th record. With 1200 records it fires at 500
                // and 1000, with none at the end.
                if (progressoAtual % 500 == 0)
                {
                    var msgProgresso = $"Realizando a leitura do arquivo, ocorrências lidas {progressoAtual} de {listaDeRegistros}";
                    progresso?.Invoke(progressoAtual, listaDeRegistros, msgProgresso);
                }

                // An occurrence code missing from the layout's table leaves this null, and the
                // null-conditional on StatusTitulo then counts the record as paid only if a date
                // and a positive ValorPago are present.
                OcorrenciaBancaria ocorrencia = ocorrenciasBancarias.FirstOrDefault(x => x.Codigo == detalhe1Retorno.Ocorrencia);

                var motivosOcorrencia = new List<MotivoOcorrencia>();

                // The payment date is tested against DateTime.MinValue before the fallback below
                // replaces it. That way the pagamento flag reflects only a real payment date.
                var dataPag = detalhe1Retorno.DataPagamento.ConverteStringParaData("ddMMyyyy");
                var dataOco = detalhe1Retorno.DataOcorrencia.ConverteDataParaString("dd/MM/yyyy");
                //Houve casos de o RecordType=1 voltar com o Código de Liquidação = 0 mas já estar liquidado.
                var pagamento = (dataPag != DateTime.MinValue && detalhe1Retorno.ValorPago > 0) || ocorrencia?.StatusTitulo == 4;
                if (dataPag == DateTime.MinValue) dataPag = detalhe1Retorno.DataOcorrencia;  //Se não tem data de Pag, vai informar a data da ocorrência como padrão.

                var ocoCobranca = new OcorrenciaCobranca
                {
                    NossoNumero = detalhe1Retorno.IdentificadorDocumento,
                    Banco = ContaCorrenteCobranca.Banco,
                    DataCredito = dataPag.ConverteDataParaString("dd/MM/yyyy"),
                    OcorrenciaCodigo = detalhe1Retorno.Ocorrencia,
                    ValorCredito = detalhe1Retorno.ValorPago,
                    Agencia = detalhe1Retorno.Agencia,
                    ContaBancaria = detalhe1Retorno.Conta.Trim(),
                    DataOcorrencia = dataOco,
                    MotivosOcorrencia = motivosOcorrencia,
                    NumeroControle = detalhe1Retorno.SeuNumero?.TrimStart('0').Trim(),
                    NumeroDocumento = detalhe1Retorno.IdentificadorDocumento,
                    ValorPago = detalhe1Retorno.ValorDoTitulo,
                    ValorMultaPaga = detalhe1Retorno.ValorMulta,
                    ValorTaxaCobranca = detalhe1Retorno.ValorTarifas,
                    ValorDesconto = detalhe1Retorno.ValorDesconto,
                    Pagamento = pagamento,
                    ModalidadeId = layoutCobranca.ModalidadeDeBoleto.To<int>()
                };

                //Captura informações por meio do Registro 2.
                var registro2 = registros2.FirstOrDefault(x => x.SequencialArquivo.To<int>() == detalhe1Retorno.SequencialArquivo.To<int>() + 1);
                // The type-2 detail is found by sequence number: a detail 1 with sequence 000005
                // pairs with the type-2 record at 6 and the type-3 record at 7. This relies on
                // those records sitting directly after their detail 1. When none is found, the Pix
                // fields stay unset.
                if (registro2 != null)
                {
                    ocoCobranca.TxIdPix = registro2.IdentificadorDocumento?.Trim();
                    ocoCobranca.LinkUrlPix = registro2.PixLink?.Trim();
                }

                //Captura informações por meio do Registro 3.
                var registro3 = registros3.FirstOrDefault(x => x.SequencialArquivo.To<int>() == detalhe1Retorno.SequencialArquivo.To<int>() + 2);
                if (registro3 != null)
                {
                    ocoCobranca.QrCodePix = registro3.EmvDoQrCode?.Trim();
                }

                ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocoCobranca);
            }
        }

        /// <summary>
        /// Each type-5 detail becomes an occurrence always marked as paid, without a lookup in the
        /// layout's occurrence table. NumeroControle and ValorTaxaCobranca are not set for these.
        /// </summary>
        private void PreencherOcorrenciasRegistro5(object[] listaDeRegistrosDoArquivo, ref int progressoAtual, ILayoutDeCobranca layoutCobranca, Action<int, int, string> progresso = null)
        {
            List<BancoItauCobPix750Detalhe5Retorno> registros5 = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoItauCobPix750Detalhe5Retorno)).Cast<BancoItauCobPix750Detalhe5Retorno>().ToList();

            var listaDeRegistros = registros5.Count;

            foreach (var detalhe5Retorno in registros5)
            {
                progressoAtual++;

                if (progressoAtual % 500 == 0)
                {
                    var msgProgresso = $"Realizando a leitura do arquivo, ocorrências lidas {progressoAtual} de {listaDeRegistros}";
                    progresso?.Invoke(progressoAtual, listaDeRegistros, msgProgresso);
                }

                // The 14-character timestamp is parsed only when it is not blank. If it is blank
                // or yields DateTime.MinValue, the movement date is used as the credit date
                // instead.
                DateTime dataPagamento = DateTime.MinValue;
                if (!string.IsNullOrWhiteSpace(detalhe5Retorno.TimestampPagamento))
                {
                    dataPagamento = detalhe5Retorno.TimestampPagamento.ConverteStringParaData("yyyyMMddHHmmss");
                }
                
                if (dataPagamento == DateTime.MinValue)
                    dataPagamento = detalhe5Retorno.DataMovimento;

                var ocoCobranca = new OcorrenciaCobranca
                {
                    Banco = ContaCorrenteCobranca.Banco,
                    DataCredito = dataPagamento.ConverteDataParaString("dd/MM/yyyy"),
                    OcorrenciaCodigo = "06", //Corresponde a BOLETO PAGO, isso é para registrar a baixa do documento.
                    ValorCredito = detalhe5Retorno.ValorPago,
                    Agencia = detalhe5Retorno.Agencia,
                    ContaBancaria = detalhe5Retorno.Conta.Trim(),
                    DataOcorrencia = detalhe5Retorno.DataMovimento.ConverteDataParaString("dd/MM/yyyy"),
                    ValorPago = detalhe5Retorno.ValorOriginal,
                    ValorMultaPaga = detalhe5Retorno.ValorMulta,
                    ValorDesconto = detalhe5Retorno.ValorDesconto,
                    Pagamento = true,
                    ModalidadeId = layoutCobranca.ModalidadeDeBoleto.To<int>(),
                    NossoNumero = detalhe5Retorno.Identificador.RemovaEspacos()
                };

                // NossoNumero has its spaces removed through RemovaEspacos, while the Pix
                // transaction id keeps inner text and is only trimmed at both ends.
                ocoCobranca.TxIdPix = detalhe5Retorno.Identificador?.Trim();

                ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocoCobranca);
            }
        }

        /// <summary>
        /// Hook of the base reader: it fills the shared ContaCorrenteCobranca and returns that same
        /// instance, not a new one per call.
        /// </summary>
        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivo, progresso);
            return ContaCorrenteCobranca;
        }
    }
}
