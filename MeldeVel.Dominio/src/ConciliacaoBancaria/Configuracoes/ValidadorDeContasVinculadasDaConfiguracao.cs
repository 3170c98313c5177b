/*
 * Rejects a save when a bank account, compared by its significant digits, would be linked twice
 * under the same bank code and layout. The public Validar builds the set of configurations in
 * force after the save, then checks each edited configuration's accounts against it. The first
 * conflict found throws a plain Exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    public static class ValidadorDeContasVinculadasDaConfiguracao
    {
        public static void Validar(List<ExtratoConfiguracao> configuracoesEditadas, List<ExtratoConfiguracao> configuracoesDoBanco)
        {
            // Edited configurations with a positive Id replace their stored version, and those
            // with Id zero or less are added as new.
            var idsEditados = configuracoesEditadas.Where(c => c.Id > 0).Select(c => c.Id).ToList();
            var configuracoesVigentes = configuracoesDoBanco
                .Where(c => !idsEditados.Contains(c.Id))
                .Concat(configuracoesEditadas)
                .ToList();
            // Stored accounts let EstaGravadaSemAlteracao skip those that were not changed.
            var contasGravadas = configuracoesDoBanco.SelectMany(c => c.Contas).ToList();

            configuracoesEditadas.ForEach(configuracao => Validar(configuracao, configuracoesVigentes, contasGravadas));
        }

        static void Validar(ExtratoConfiguracao configuracao, List<ExtratoConfiguracao> configuracoesVigentes, List<ExtratoConfiguracaoContas> contasGravadas)
        {
            // Ordering by configuration Id and then account Id, both descending, reports a clash
            // with the highest stored Id before one with new configurations.
            var contasDoMesmoBancoELayout = configuracoesVigentes
                .Where(c => c.BancoCodigo == configuracao.BancoCodigo && c.Layout == configuracao.Layout)
                .OrderByDescending(c => c.Id)
                .SelectMany(c => c.Contas
                    .OrderByDescending(conta => conta.Id)
                    .Select(conta => new { Configuracao = c, Conta = conta }))
                .ToList();

            // The reference check stops an account from matching itself, so an equal account in
            // the same configuration still counts as a duplicate.
            var contaDuplicada = configuracao.Contas
                .Where(conta => !EstaGravadaSemAlteracao(configuracao, conta, contasGravadas))
                .Select(conta => contasDoMesmoBancoELayout.FirstOrDefault(outra => outra.Conta != conta && EhAMesmaConta(conta, outra.Conta)))
                .FirstOrDefault(outra => outra != null);

            if (contaDuplicada == null)
                return;

            throw new Exception(ObterMensagemDeContaJaVinculada(contaDuplicada.Conta, contaDuplicada.Configuracao));
        }

        static string ObterMensagemDeContaJaVinculada(ExtratoConfiguracaoContas conta, ExtratoConfiguracao configuracao)
        {
            // A positive Id means the clashing account belongs to a saved configuration.
            if (configuracao.Id > 0)
                return $"A conta {conta.Agencia}/{conta.Conta} já está vinculada à configuração {configuracao.Id}.";

            return $"A conta {conta.Agencia}/{conta.Conta} foi informada mais de uma vez para este banco e layout.";
        }

        static bool EstaGravadaSemAlteracao(ExtratoConfiguracao configuracao, ExtratoConfiguracaoContas conta, List<ExtratoConfiguracaoContas> contasGravadas)
        {
            // An account that is already saved in this configuration with the same digits is not
            // rechecked, so older stored duplicates do not block other edits.
            return conta.Id > 0 && contasGravadas.Any(gravada =>
                gravada.Id == conta.Id &&
                gravada.IdDaConfiguracao == configuracao.Id &&
                EhAMesmaConta(conta, gravada));
        }

        static bool EhAMesmaConta(ExtratoConfiguracaoContas conta, ExtratoConfiguracaoContas outraConta)
        {
            return ObterDigitosSignificativos(conta.Agencia) == ObterDigitosSignificativos(outraConta.Agencia)
                && ObterDigitosSignificativos(conta.Conta) == ObterDigitosSignificativos(outraConta.Conta);
        }

        static string ObterDigitosSignificativos(string valor)
        {
            // Keeps only the digits and drops leading zeros, so "0012-3" and "123" both give
            // "123", and null gives an empty string.
            return new string((valor ?? string.Empty).Where(char.IsDigit).ToArray()).TrimStart('0');
        }
    }
}
