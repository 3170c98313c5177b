namespace MeldeVel.Dominio.Sbo.CamposDeUsuario
{
    /// <summary>
    /// Numbering matches the ERP field type codes.
    /// </summary>
    public enum TiposDeCamposDoSap
    {
        db_Alpha = 0,
        db_Memo = 1,
        db_Numeric = 2,
        db_Date = 3,
        db_Float = 4,
        // Other names the callers give these types.
        Alfa = db_Alpha,
        Alfanumerico = db_Alpha,
        Alphanumeric = db_Alpha,
        Numerico = db_Numeric,
        /// <summary>
        /// A small whole number: SAP stores it as a numeric field (with a small size).
        /// </summary>
        Smallint = db_Numeric
    }

    /// <summary>
    /// Subtype codes are the ERP's own values, so they are not sequential.
    /// </summary>
    public enum SubTiposDeCamposDoSap
    {
        st_None = 0,
        st_Phone = 35,
        st_Percentage = 37,
        st_Address = 63,
        st_Link = 66,
        st_Image = 73,
        st_Measurement = 77,
        st_Price = 80,
        st_Quantity = 81,
        st_Rate = 82,
        st_Sum = 83,
        st_Time = 84,
        // Other names the callers give these subtypes.
        Nenhum = st_None,
        Percentagem = st_Percentage
    }
}
