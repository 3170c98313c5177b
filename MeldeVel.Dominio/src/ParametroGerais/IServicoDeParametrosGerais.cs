namespace MeldeVel.Dominio.ParametroGerais
{
    /// <summary>
    /// Service over the single general settings record.
    /// </summary>
    public interface IServicoDeParametrosGerais
    {
        /// <summary>
        /// Metodo que retorna o objeto ParametroGeral cadastrado no banco de dados.
        /// 
        /// Caso não exista cadastro algum no banco de dados! ele retornará um objeto de ParamentroGeral populado com os valores padronds das propiedades.
        /// </summary>
        /// <returns>ParametrosGerais</returns>
        ParametroGeral Obter();

        /// <summary>
        /// Método que recebe um ParametrosGerais e examina se já existe cadastro no banco de dados, se não existir ele cadastra o objeto passado como parametro. Caso já existir cadastro ele atualiza o cadastro do banco de dados.
        /// </summary>
        /// <param name="parametroGeral"></param>
        void Salvar(ParametroGeral parametroGeral);
    }
}
