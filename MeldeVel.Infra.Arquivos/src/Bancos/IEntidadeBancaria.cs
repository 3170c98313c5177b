using System;
using System.Xml.Serialization;

namespace MeldeVel.Infra.Arquivos.Bancos
{
    /// <summary>
    /// Identificação da empresa e do banco (Cedente e Sacado)
    /// </summary>
    public interface IEntidadeBancaria
    {
        /// <summary>
        /// Nome da entidade bancária
        /// </summary>
        String Nome { get; set; }

        /// <summary>
        /// Tipo de Inscrição da entidade bancária
        /// </summary>
        EnumTipoDeInscricaoGenerico TipoDeInscricao { get; set; }

        /// <summary>
        /// O numero de inscrição pode ser ou não formatado
        /// </summary>
        String CnpjCpf { get; set; }

        /// <summary>
        /// Tipo de endereco ex. Rua, Avenida
        /// </summary>
        String TipoDeEndereco { get; set; }

        /// <summary>
        /// Endereco da entidade bancaria
        /// </summary>
        String Endereco { get; set; }

        /// <summary>
        /// Numero do endereco
        /// </summary>
        String NumeroDoEndereco { get; set; }

        /// <summary>
        /// Complemaneto do endereco
        /// </summary>
        String ComplementoDoEndereco { get; set; }

        /// <summary>
        /// Bairro do endereco
        /// </summary>
        String BairroDoFavorecido { get; set; }

        /// <summary>
        /// Cep da entidade bancaria
        /// </summary>
        String Cep { get; set; }

        /// <summary>
        /// Cidade da entidade bancaria
        /// </summary>
        String Cidade { get; set; }

        /// <summary>
        /// Estado da entidade bancaria
        /// </summary>
        String Uf { get; set; }

        /// <summary>
        /// Email da entidade bancaria
        /// </summary>
        String EnderecoDeEmail { get; set; }

        /// <summary>
        /// Telefone da entidade bancaria
        /// </summary>
        String Telefone { get; set; }

        /// <summary>
        /// Telefone2 da entidade bancaria
        /// </summary>
        String Telefone2 { get; set; }

        /// <summary>
        /// Celular da entidade bancaria
        /// </summary>
        String Celular { get; set; }

        /// <summary>
        /// Indica se a entidade é estrangeira
        /// </summary>
        Boolean EhEstrangeiro { get; set; }

        /// <summary>
        /// Credential identifier kept as a plain string; nothing shown constrains its format or
        /// requires it to be set.
        /// </summary>
        String IdCredenciamento { get; set; }

        /// <summary>
        /// Inscrição estadual da entidade bancaria
        /// </summary>
        String InscricaoEstadual { get; set; }

    }
}
