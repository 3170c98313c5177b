using System.Collections.Generic;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.CamposDeUsuario
{
    /// <summary>
    /// Classe resposavel por armazenar informações do campo de usuário do SAP
    /// </summary>

    [Table("CUFD")]
    public class CampoDeUsuarioDoSap
    {
        /// <summary>
        /// Tabela de origem
        /// </summary>
        [Column]
        public string TableID { get; set; }
        /// <summary>
        /// Id do campo
        /// </summary>
        [Column]
        public short FieldID { get; set; }
        /// <summary>
        /// Nome do campo
        /// </summary>
        [Column]
        public string AliasID { get; set; }
        /// <summary>
        /// Descrição
        /// </summary>
        [Column]
        public string Descr { get; set; }
        /// <summary>
        /// Id do tipo. (tabela oficial = M, User Tables = U)
        /// </summary>
        [Column]
        public char TypeID { get; set; }

        /// <summary>
        ///  Id do tipo de edição
        /// </summary>
        [Column]
        public char EditType { get; set; }

        /// <summary>
        /// Tamnaho do campo
        /// </summary>
        [Column]
        public short SizeID { get; set; }

        /// <summary>
        /// Tamnaho de Edição do campo
        /// </summary>
        [Column]
        public short? EditSize { get; set; }

        /// <summary>
        /// Enumerador dos tipos de campos de usuários do SAP
        /// </summary>
        [NotColumn]
        public TiposDeCamposDoSap Type { get; set; }

        /// <summary>
        /// Enumerador do subtipo de campos de usuários do SAP
        /// </summary>
        [NotColumn]
        public SubTiposDeCamposDoSap SubType { get; set; }

        /// <summary>
        /// Tabela vinculada
        /// </summary>
        [Column]
        public string LinkedTo { get; set; }

        /// <summary>
        /// Valores válidos, caso o campo tenha opções de valores
        /// </summary>
        [NotColumn]
        public Dictionary<string, string> ValoresValidos { get; set; }
        /// <summary>
        /// Valor padrão caso aja
        /// </summary>
        [Column("Dflt")]
        public string ValorPadrao { get; set; }
        /// <summary>
        /// Identificador da tabela vinculada caso aja
        /// </summary>
        [NotColumn]
        public int LinkedSystemObject { get; set; }
        /// <summary>
        /// Indica se esse campo é de uma tabela de usuário
        /// </summary>
        [NotColumn]
        public bool TabelaDeUsuario { get; set; }
    }

    /// <summary>
    /// Extensões para campo de usuário, que auxilia na facilidade de configurar valores para o campo 
    /// e para obtê-los
    /// </summary>
    public static class ExtensoesCamposDeUsuarios
    {
        /// <summary>
        /// Obtém o valor do campo de usuário
        /// </summary>
        /// <typeparam name="T">Tipo do campo</typeparam>
        /// <param name="comCampoDeUsuario">Entidade que armazena os campos de usuários</param>
        /// <param name="nomeDoCampo">Nome do campo</param>
        /// <param name="valorPadrao">Valor padrão caso o campo não exista nem que seja nulo</param>
        /// <returns></returns>
        public static T ValorDoCampoDeUsuario<T>(
            this IComCampoDeUsuario comCampoDeUsuario, 
            string nomeDoCampo, 
            T valorPadrao = default(T))
        {
            // The dictionary is created first, so reading from an entity whose CamposDeUsuario is
            // null returns valorPadrao instead of throwing.
            comCampoDeUsuario.AssegureQueCamposDeUsuariosNaoSejaNulo();
            // A missing key and a stored null both return valorPadrao. Any other value is
            // converted to T, and a failed conversion is not caught here.
            return  comCampoDeUsuario.CamposDeUsuario.TryGetValue(nomeDoCampo, out object value)
                        ? value != null ? Infra.Tipos.Extensoes.ConvertExtentions.To<T>(value) : valorPadrao
                        : valorPadrao; 
        }

        /// <summary>
        /// atribui o valor no campo de usuário
        /// </summary>
        /// <typeparam name="T">Tipo do campo</typeparam>
        /// <param name="comCampoDeUsuario">Entidade que armazena os campos de usuários</param>
        /// <param name="nomeDoCampo">Nome do campo</param>
        /// <param name="vaorDoCampo">Valor a ser atribuído</param>
        public static void AtribirValorDoCampoDeUsuario<T>(
            this IComCampoDeUsuario comCampoDeUsuario, 
            string nomeDoCampo, 
            T vaorDoCampo)
        {
            // Writing to an entity whose CamposDeUsuario is null creates the dictionary and keeps
            // the new value.
            comCampoDeUsuario.AssegureQueCamposDeUsuariosNaoSejaNulo();

            // The key is added with default(T) and then overwritten, so the net effect is an
            // upsert. A null nomeDoCampo makes the dictionary throw.
            if (!comCampoDeUsuario.CamposDeUsuario.ContainsKey(nomeDoCampo))
                comCampoDeUsuario.CamposDeUsuario.Add(nomeDoCampo, default(T));
            comCampoDeUsuario.CamposDeUsuario[nomeDoCampo] = vaorDoCampo;
        }

        /// <summary>
        /// This replaces only a null dictionary. An existing one, even if empty, is kept as it is.
        /// </summary>
        public static void AssegureQueCamposDeUsuariosNaoSejaNulo(this IComCampoDeUsuario comCampoDeUsuario)
        {
            // The mutation is visible to the caller because the dictionary is assigned to the
            // entity itself.
            if(comCampoDeUsuario.CamposDeUsuario == null)
                comCampoDeUsuario.CamposDeUsuario = new Dictionary<string, object>();
        }
    }
}
