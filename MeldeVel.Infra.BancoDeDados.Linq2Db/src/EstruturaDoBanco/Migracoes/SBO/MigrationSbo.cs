namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    /// <summary>
    /// A migration that also changes SAP's own metadata (user fields) through the DI API; the
    /// repository comes from the program's container.
    /// </summary>
    public abstract class MigrationSbo : Migration
    {
        protected IUserFieldRepository UserFieldRepository => this.ResolveParaDb<IUserFieldRepository>();

        protected void UpdateUserField(params UserField[] userFields)
        {
            foreach (var userField in userFields)
                UserFieldRepository.Update(userField);
        }

        protected void RemoveUserField(params UserField[] userFields)
        {
            foreach (var userField in userFields)
                UserFieldRepository.Delete(userField);
        }
    }
}
