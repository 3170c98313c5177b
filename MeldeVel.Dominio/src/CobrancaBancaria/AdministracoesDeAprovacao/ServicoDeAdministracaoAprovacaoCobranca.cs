/*
 * Saves, loads and removes approval setups for bank collections, each made of a header plus its
 * approver lines. Salvar first runs the validator, then picks insert or update from Codigo.
 * Inserts are limited to one setup per company. Updates split the incoming lines against the lines
 * already stored, then add, update or delete them. All writes to the header and lines go inside
 * one transaction from IControleDeTransacao, which commits only when Complete is reached. The read
 * methods load the header first and then attach its lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao
{
    public class ServicoDeAdministracaoAprovacaoCobranca : IServicoDeAdministracaoAprovacaoCobranca
    {
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IDataDoServidor _dataDoServidor;
        private readonly ITodasAsAdministracaoAprovacaoCobranca _todasAsAdministracaoAprovacaoCobranca;
        private readonly ITodasAsAdministracaoAprovacaoCobrancaLinha _todasAsAdministracaoAprovacaoCobrancaLinha;
        private readonly IValidator<AdministracaoAprovacaoCobranca> _validatorAdministracaoAprovacaoCobranca;
        private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;

        public ServicoDeAdministracaoAprovacaoCobranca(IControleDeTransacao controleDeTransacao,
                                                  IDataDoServidor dataDoServidor,
                                                  ITodasAsAdministracaoAprovacaoCobranca todasAsAdministracaoAprovacaoCobranca,
                                                  ITodasAsAdministracaoAprovacaoCobrancaLinha todasAsAdministracaoAprovacaoCobrancaLinha,
                                                  IValidator<AdministracaoAprovacaoCobranca> validatorAdministracaoAprovacaoCobranca,
                                                  IServicoDeEmpresaLocal servicoDeEmpresaLocal)
        {
            _controleDeTransacao = controleDeTransacao;
            _dataDoServidor = dataDoServidor;
            _todasAsAdministracaoAprovacaoCobranca = todasAsAdministracaoAprovacaoCobranca;
            _todasAsAdministracaoAprovacaoCobrancaLinha = todasAsAdministracaoAprovacaoCobrancaLinha;
            _validatorAdministracaoAprovacaoCobranca = validatorAdministracaoAprovacaoCobranca;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
        }

        public void Salvar(AdministracaoAprovacaoCobranca administracaoAprovacaoCobranca)
        {
            _validatorAdministracaoAprovacaoCobranca.ValidateAndThrow(administracaoAprovacaoCobranca);

            // A Codigo of zero marks a setup that has not been stored yet. Any other value is
            // treated as an existing record to update.
            if (administracaoAprovacaoCobranca.Codigo == Decimal.Zero)
            {
                var admAprovacao =
                    _todasAsAdministracaoAprovacaoCobranca.ObterPorEmpresaId(administracaoAprovacaoCobranca.EmpresaId);

                // This one-setup-per-company check runs only on the insert path.
                if (admAprovacao != null)
                    throw new Exception("Modelo de aprovação já configurado para empresa!");

                AdicionarAdmAprovacao(administracaoAprovacaoCobranca);
            }
            else
            {
                AtualizarAdmAprovacao(administracaoAprovacaoCobranca);
            }
        }

        private void AtualizarAdmAprovacao(AdministracaoAprovacaoCobranca administracaoAprovacaoCobranca)
        {
            // The stored lines are read before the transaction opens. Each of the three split
            // steps below compares the incoming lines against this snapshot.
            var admAprovacaoLinhasBanco = _todasAsAdministracaoAprovacaoCobrancaLinha.ObterPor(administracaoAprovacaoCobranca.Codigo);

            using (var controleTransacao = _controleDeTransacao.Crie())
            {
                _todasAsAdministracaoAprovacaoCobranca.Atualizar(administracaoAprovacaoCobranca);

                // Each incoming line is stamped with the header code, so new lines are stored
                // under this setup.
                administracaoAprovacaoCobranca.Linhas.ForEach(c => c.AdmAprovacaoCobrancaId = administracaoAprovacaoCobranca.Codigo);
                SalvarLinhaAdmParaAdicionar(admAprovacaoLinhasBanco,administracaoAprovacaoCobranca.Linhas);
                SalvarLinhaAdmParaAtualizar(admAprovacaoLinhasBanco,administracaoAprovacaoCobranca.Linhas);
                SalvarLinhaAdmParaRemover(admAprovacaoLinhasBanco,administracaoAprovacaoCobranca.Linhas);

                controleTransacao.Complete();
            }
        }

        private void SalvarLinhaAdmParaRemover(List<AdministracaoAprovacaoCobrancaLinha> admAprovacaoLinhasBanco, List<AdministracaoAprovacaoCobrancaLinha> linhas)
        {
            // A stored line is deleted when its code no longer appears among the incoming lines.
            // Sending an empty list therefore deletes every stored line of this setup.
            var admLinhasRemoverIds = linhas.Select(c => c.Codigo);
            var linhasParaRemover = admAprovacaoLinhasBanco
                .Where(c => !admLinhasRemoverIds.Contains(c.Codigo))
                .ToList();

            if (!linhasParaRemover.Any()) return;
            _todasAsAdministracaoAprovacaoCobrancaLinha.RemoverPor(linhasParaRemover);
        }

        private void SalvarLinhaAdmParaAtualizar(List<AdministracaoAprovacaoCobrancaLinha> admAprovacaoLinhasBanco, List<AdministracaoAprovacaoCobrancaLinha> linhas)
        {
            // An incoming line is updated only when its code matches a stored line.
            var admLinhasAtualizarIds = admAprovacaoLinhasBanco.Select(c => c.Codigo);
            var linhasParaAtualizar = linhas
                .Where(c => admLinhasAtualizarIds.Contains(c.Codigo))
                .ToList();

            if (!linhasParaAtualizar.Any()) return;
            _todasAsAdministracaoAprovacaoCobrancaLinha.Atualizar(linhasParaAtualizar);
        }

        private void SalvarLinhaAdmParaAdicionar(List<AdministracaoAprovacaoCobrancaLinha> admAprovacaoLinhasBanco, List<AdministracaoAprovacaoCobrancaLinha> linhas)
        {
            // An incoming line whose code is not among the stored lines is inserted, which
            // includes new lines that still have code zero.
            var admLinhasAdicionarIds = admAprovacaoLinhasBanco.Select(c => c.Codigo);
            var linhasParaAdicionar = linhas
                .Where(c => !admLinhasAdicionarIds.Contains(c.Codigo))
                .ToList();

            // The early return skips the repository call when the set is empty. The other split
            // steps do the same.
            if (!linhasParaAdicionar.Any()) return;
            _todasAsAdministracaoAprovacaoCobrancaLinha.Adicionar(linhasParaAdicionar);
        }

        private void AdicionarAdmAprovacao(AdministracaoAprovacaoCobranca administracaoAprovacaoCobranca)
        {
            using (var controleTransacao = _controleDeTransacao.Crie())
            {
                // Formatting the date as ddMMyyyy keeps only day, month and year, so the time of
                // day is dropped before the date is parsed back and stored. For example, 15:30 on
                // a given day becomes 00:00 of that day.
                administracaoAprovacaoCobranca.DataVigencia = administracaoAprovacaoCobranca.DataVigencia.ConverteDataParaString("ddMMyyyy").ConverteStringParaData();
                var admAprovacaoCobrancaId = _todasAsAdministracaoAprovacaoCobranca.Adicionar(administracaoAprovacaoCobranca);
                // Lines need the header key returned by Adicionar, so the header must be inserted
                // before its lines.
                administracaoAprovacaoCobranca.Linhas.ForEach(c => c.AdmAprovacaoCobrancaId = admAprovacaoCobrancaId);
                _todasAsAdministracaoAprovacaoCobrancaLinha.Adicionar(administracaoAprovacaoCobranca.Linhas);

                controleTransacao.Complete();

                // The generated key is copied to Codigo only after Complete, so a failed insert
                // leaves Codigo at zero.
                administracaoAprovacaoCobranca.Codigo = admAprovacaoCobrancaId;
            }
        }

        public AdministracaoAprovacaoCobranca ObterAdmAprovacaoDataVigenciaAtual(EmpresaLocal empresaLocal)
        {
            // The server date is cut to its date part in the same way as DataVigencia on insert,
            // so the query compares dates without times.
            var dataAgora = _dataDoServidor.DataAgora().ConverteDataParaString("ddMMyyyy").ConverteStringParaData();
            var administracaoAprovacaoCobranca = _todasAsAdministracaoAprovacaoCobranca.ObterPor(empresaLocal.Codigo,dataAgora);            
            // Lines are loaded only when the company has a setup. Otherwise the method returns
            // null.
            if (administracaoAprovacaoCobranca != null)            
                administracaoAprovacaoCobranca.Linhas = _todasAsAdministracaoAprovacaoCobrancaLinha.ObterPor(administracaoAprovacaoCobranca.Codigo);        
            return administracaoAprovacaoCobranca;
        }

        public AdministracaoAprovacaoCobranca ObterUltimaAdmAprovacao()
        {
            var administracaoAprovacaoCobranca = _todasAsAdministracaoAprovacaoCobranca.ObterUltima();
            administracaoAprovacaoCobranca.Linhas = _todasAsAdministracaoAprovacaoCobrancaLinha.ObterPor(administracaoAprovacaoCobranca.Codigo);

            return administracaoAprovacaoCobranca;
        }

        public AdministracaoAprovacaoCobranca ObterPor(int administracaoAprovacaoCobrancaId)
        {
            var administracaoCobranca = _todasAsAdministracaoAprovacaoCobranca.ObterPor(administracaoAprovacaoCobrancaId);

            // Returns null when the id is not found, without querying lines.
            if(administracaoCobranca != null)
                administracaoCobranca.Linhas = _todasAsAdministracaoAprovacaoCobrancaLinha.ObterPor(administracaoAprovacaoCobrancaId);

            return administracaoCobranca;
        }

        public List<AdministracaoAprovacaoCobranca> ObterTodas()
        {
            // Only the headers are returned. The Linhas of each setup are not loaded here.
            return _todasAsAdministracaoAprovacaoCobranca.ObterTodas();
        }

        public List<AdministracaoAprovacaoCobranca> ObterTodasPor(List<int> empresaIds, bool preencherCombos = false)
        {
            var administracaoAprovacaoCobranca = _todasAsAdministracaoAprovacaoCobranca.ObterTodasPor(empresaIds);
            // The combo text is filled only when the caller asks for it, which avoids loading the
            // companies otherwise.
            PreencherCombos(administracaoAprovacaoCobranca,preencherCombos);

            return administracaoAprovacaoCobranca;
        }

        private void PreencherCombos(List<AdministracaoAprovacaoCobranca> administracoesAprovacao,bool preencherCombos)
        {
            // Both early returns skip the call that loads all local companies.
            if (!administracoesAprovacao.Any()) return;
            if (!preencherCombos) return;

            // All companies are loaded once and then matched in memory for each setup.
            var empresasLocias = _servicoDeEmpresaLocal.ObterTodas();

            administracoesAprovacao.ForEach(adm =>
            {
                var empresaLocal = empresasLocias.FirstOrDefault(e => e.Codigo == adm.EmpresaId);
                // The text takes the form "code - name", for example "7 - " followed by the
                // company name. It is an empty string when no company has that code.
                adm.EmpresaCombo = empresaLocal != null ? $"{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}" : string.Empty;
            });
        }

        public void RemoverAdmAprovacaoPor(int administracaoAprovacaoCobrancaId)
        {
            // The header and all its lines are removed in one transaction, so neither removal
            // stays without the other.
            using (var controleTransacao = _controleDeTransacao.Crie())
            {                
                _todasAsAdministracaoAprovacaoCobranca.RemoverPor(administracaoAprovacaoCobrancaId);
                _todasAsAdministracaoAprovacaoCobrancaLinha.RemoverPor(administracaoAprovacaoCobrancaId);

                controleTransacao.Complete();
            }
        }
    }
}
