namespace Infra.Helper.DataAccess
{
    using Infra.Helper.Error;

    /// <summary>
    /// This is Oracle implementation class
    /// It is consumer of data access layer, this we can use in the business method to create database and excute the command.
    /// Also note that only communication to database (right now) is via SP. Because that was planned to be followed in most of case.
    /// However we can extend and modify for any required case to use 
    /// #### NOTE 
    /// # 1. In DBContext Base , ExecuteNonQuery and Execute Reader will be excuting all sort of SP.
    /// # 2. If there are some use cases that will go with good performance with view based implmentation then please enhance the DBContext class
    /// </summary>
    public sealed class OracleHelper : DBContext
    {
        /// <summary>
        /// Parameterless constructor, create Oracle based db helper
        /// </summary>
        public OracleHelper()
        {
            this.SetBehaviour(new OracleStrategy());
        }

        /// <summary>
        /// Parameterised constructor
        /// </summary>
        /// <param name="dbConn">Db Connection detail to connect</param>
        public OracleHelper(DBCon dbConn)
        {
            if (dbConn == null)
            {
                throw new DataStoreException("OracleHelper argument can't be null");
            }

            this.SetBehaviour(new OracleStrategy(dbConn));
        }
    }    
}
