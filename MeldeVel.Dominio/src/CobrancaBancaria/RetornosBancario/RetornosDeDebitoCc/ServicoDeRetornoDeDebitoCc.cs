/*
 * Imports a direct-debit return file and lists stored returns. AdicionarRetorno first checks that
 * the file exists and was not already imported for the contract. It then builds the contract's
 * account through IServicoDeContaCorrente, which checks the licence, points the account at the
 * return layout and reads the occurrences. It saves one header and its lines in a single
 * transaction. ObterPor overwrites four injected filter objects on every call and hands them
 * together to the repository, while ObterLinhas reads the lines of one return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc
{
    /// <summary>
    /// Returns of direct debits: a file is read with the contract's return layout (such as
    /// 104_CNAB150_DEBCC) into an open return with one line a debit. What a line changes once read
    /// is said by no file and is not done here.
    /// </summary>
    public class ServicoDeRetornoDeDebitoCc : IServicoDeRetornoDeDebitoCc
    {
        private readonly ITodosOsRetornoDeDebitoCc _todosOsRetornoDeDebitoCc;
        private readonly ITodosOsRetornoDeDebitoCcLinha _todosOsRetornoDeDebitoCcLinha;
        /// <summary>
        /// The four filters live as long as the service, and each ObterPor call rewrites all of
        /// them, so values from one call stay set until the next.
        /// </summary>
        private readonly IFiltroRetornoDeDebitoCcPorContrato _filtroPorContrato;
        private readonly IFiltroRetornoDeDebitoCcPorDataDoArquivo _filtroPorDataDoArquivo;
        private readonly IFiltroRetornoDeDebitoCcPorDataDoProcesso _filtroPorDataDoProcesso;
        private readonly IFiltroRetornoDeDebitoCcPorStatus _filtroPorStatus;
        private readonly IServicoDeContaCorrente _servicoDeContaCorrente;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly IControleDeTransacao _controleDeTransacao;

        public ServicoDeRetornoDeDebitoCc(ITodosOsRetornoDeDebitoCc todosOsRetornoDeDebitoCc, ITodosOsRetornoDeDebitoCcLinha todosOsRetornoDeDebitoCcLinha,
            IFiltroRetornoDeDebitoCcPorContrato filtroPorContrato, IFiltroRetornoDeDebitoCcPorDataDoArquivo filtroPorDataDoArquivo,
            IFiltroRetornoDeDebitoCcPorDataDoProcesso filtroPorDataDoProcesso, IFiltroRetornoDeDebitoCcPorStatus filtroPorStatus,
            IServicoDeContaCorrente servicoDeContaCorrente, IUsuarioConectado usuarioConectado, IControleDeTransacao controleDeTransacao)
        {
            _todosOsRetornoDeDebitoCc = todosOsRetornoDeDebitoCc;
            _todosOsRetornoDeDebitoCcLinha = todosOsRetornoDeDebitoCcLinha;
            _filtroPorContrato = filtroPorContrato;
            _filtroPorDataDoArquivo = filtroPorDataDoArquivo;
            _filtroPorDataDoProcesso = filtroPorDataDoProcesso;
            _filtroPorStatus = filtroPorStatus;
            _servicoDeContaCorrente = servicoDeContaCorrente;
            _usuarioConectado = usuarioConectado;
            _controleDeTransacao = controleDeTransacao;
        }

        public List<RetornoDeDebitoCc> ObterPor(int contratoId, DateTime? dataDoArquivoDe, DateTime? dataDoArquivoAte,
            DateTime? dataDoProcessoDe, DateTime? dataDoProcessoAte, List<int> statusIds)
        {
            // A contract id of zero or less gives an empty list: ObterPor(0, ...) sends
            // ContratoIds = [], while ObterPor(7, ...) sends [7].
            _filtroPorContrato.ContratoIds = contratoId > 0 ? new List<int> { contratoId } : new List<int>();
            _filtroPorDataDoArquivo.DataDeInicio = dataDoArquivoDe;
            _filtroPorDataDoArquivo.DataDeTermino = dataDoArquivoAte;
            _filtroPorDataDoProcesso.DataDeInicio = dataDoProcessoDe;
            _filtroPorDataDoProcesso.DataDeTermino = dataDoProcessoAte;
            // A null status list becomes empty, so the filter never holds null.
            _filtroPorStatus.StatusIds = statusIds ?? new List<int>();
            return _todosOsRetornoDeDebitoCc.ObterPor(_filtroPorContrato, _filtroPorDataDoArquivo, _filtroPorDataDoProcesso, _filtroPorStatus);
        }

        /// <summary>
        /// The single return id is wrapped in a list to fit the list-based line lookup.
        /// </summary>
        public List<RetornoDeDebitoCcLinha> ObterLinhas(int retornoId) => _todosOsRetornoDeDebitoCcLinha.ObterTodosPor(new List<int> { retornoId });

        /// <summary>
        /// Throws with nothing saved when the file is missing, already imported for the contract,
        /// or holds no occurrences. barraDeProgresso may be null and is passed on to the file
        /// reader.
        /// </summary>
        public RetornoDeDebitoCc AdicionarRetorno(ContratoBancario contratoBancario, string nomeDoArquivo, Action<int, int, string> barraDeProgresso = null)
        {
            var arquivo = new FileInfo(nomeDoArquivo);
            if (!arquivo.Exists)
                throw new Exception($"Arquivo de retorno [{nomeDoArquivo}] não encontrado.");
            // Duplicates are checked by the bare file name. C:\a\DEB01.RET and C:\b\DEB01.RET both
            // check DEB01.RET, so the second one is refused for the same contract.
            if (_todosOsRetornoDeDebitoCc.ExisteRetornoDeDebitoCcParaOArquivoEBanco(contratoBancario.Codigo, arquivo.Name))
                throw new Exception($"O arquivo de retorno [{arquivo.Name}] já foi importado para o contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}].");

            // The licence is checked on the remittance layout, which has the slip processor (such as
            // Bradesco's 237_CNAB400_DEBCC); the return layout only reads the file, as for cheques.
            var contaCorrente = _servicoDeContaCorrente.ObterContaCorrente(contratoBancario, contratoBancario.ModalidadeId, ehGeracao: true);
            // The account comes back set to the remittance layout, so it is switched to the
            // contract's return layout before the file is parsed.
            contaCorrente.LayoutDeCobranca = contratoBancario.LayoutDeRetorno;
            // Fills the account's OcorrenciasCobranca and DataDoArquivo from the file.
            contaCorrente.LeiaArquivoDeRetorno(nomeDoArquivo, barraDeProgresso);
            // Checked before the transaction starts, so a file with no debits leaves nothing
            // stored.
            if (contaCorrente.OcorrenciasCobranca.Count == 0)
                throw new Exception("Não encontrado ocorrências nesse arquivo de retorno.");

            // DataDoArquivo falls back to the file's creation date, with the time cut off, when
            // the reader left DateTime.MinValue. The return starts as EmAberto, stamped with the
            // current time and the connected user.
            var retorno = new RetornoDeDebitoCc
            {
                ContratoId = contratoBancario.Codigo,
                Descricao = arquivo.Name,
                DataDoArquivo = contaCorrente.DataDoArquivo == DateTime.MinValue ? arquivo.CreationTime.Date : contaCorrente.DataDoArquivo,
                DataDoProcesso = DateTime.Now,
                UsuarioProcesso = _usuarioConectado.UserName,
                StatusEnum = RetornoCobrancaStatusEnum.EmAberto
            };

            // Header and lines are written as one unit: Complete is reached only after both
            // inserts return, and an exception skips it.
            using (var controle = _controleDeTransacao.Crie())
            {
                _todosOsRetornoDeDebitoCc.Incluir(retorno);
                // The header goes in first because each line's RetornoId is read from retorno.Id
                // after Incluir; the Select runs at ToList.
                _todosOsRetornoDeDebitoCcLinha.Incluir(contaCorrente.OcorrenciasCobranca.Select(o => ObterLinha(retorno.Id, o)).ToList());
                controle.Complete();
            }

            return retorno;
        }

        /// <summary>
        /// Maps one occurrence to a line. Reasons ("00","Debitado") and ("13","") give Ocorrencia
        /// "00 - Debitado, 13", because "13 - " loses its trailing space and dash; null reasons
        /// give "". DataOcorrencia must match dd/MM/yyyy under the current culture, otherwise
        /// DataVencimento is null. An OcorrenciaCodigo of "01" gives 1, and non-numeric text gives
        /// 0.
        /// </summary>
        private static RetornoDeDebitoCcLinha ObterLinha(int retornoId, OcorrenciaCobranca ocorrencia) => new RetornoDeDebitoCcLinha
        {
            RetornoId = retornoId,
            Ocorrencia = string.Join(", ", (ocorrencia.MotivosOcorrencia ?? new List<MotivoOcorrencia>()).Select(m => $"{m.Codigo} - {m.Descricao}".TrimEnd(' ', '-'))),
            AgenciaDebito = ocorrencia.Agencia,
            DataVencimento = DateTime.TryParseExact(ocorrencia.DataOcorrencia, "dd/MM/yyyy", null, System.Globalization.DateTimeStyles.None, out var data) ? data : (DateTime?)null,
            ValorDebito = ocorrencia.ValorCredito,
            NumeroDeControle = ocorrencia.NumeroControle,
            CodigoDeRetorno = int.TryParse(ocorrencia.OcorrenciaCodigo, out var codigo) ? codigo : 0
        };
    }
}
