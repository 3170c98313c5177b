/*
 * Declares storage for statement processings: fetch by id or by any number of
 * IFiltraExtratoProcessamento filters, insert returning an int, update or remove through params
 * arrays.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    public interface ITodosOsExtratoProcessamento
    {

        ExtratoProcessamento ObterPor(int id);

        List<ExtratoProcessamento> ObterPor(params IFiltraExtratoProcessamento[] filtros);

        int Incluir(ExtratoProcessamento extratoProcessamento);

        void Atualizar(params ExtratoProcessamento[] extratoProcessamento);

        void Remover(params ExtratoProcessamento[] extratoProcessamento);

        /// <summary>
        /// Two overloads check whether a processing already exists for a bank, file name and file
        /// date; the second also takes a file hash.
        /// </summary>
        Boolean ExisteProcessamentoDeExtratoParaOArquivoEBanco(string banco, string nomeDoArquivo, DateTime dataArquivo);
        
        Boolean ExisteProcessamentoDeExtratoParaOArquivoEBanco(string banco, string nomeDoArquivo, DateTime dataArquivo, string hashArquivo);

        /// <summary>
        /// Sets status and user for one processing id without passing the whole entity.
        /// </summary>
        void AtualizarStatusEUsuario(int id, ExtratoProcessamentoStatusEnum statusEnum, string usuariProcesso);
    }
}
