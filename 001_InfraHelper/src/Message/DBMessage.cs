/*
 * Looks up application messages by numeric id in a collection that is loaded in layers. The named
 * cache is used if it is valid; otherwise a binary message file is read and then cached. If either
 * of those paths raises BaseException, the messages come from the database through a stored
 * procedure. ReadMessage and ReadMessageDesc both go through ReadAll, which runs this chain on
 * every call, so each lookup checks the cache again.
 */
using System;
using System.Linq;
using Infra.Helper.Common;
using Infra.Helper.Error;
using Infra.Helper.Cache;
using System.IO;
using System.Web.Hosting;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using Infra.Helper.DataAccess;
using System.Data;
namespace Infra.Helper.Message
{
    public class DBMessage : IMessage
    {
        /// <summary>
        /// Read Message Description based on MessageId, in case of any Error Read from DB
        /// </summary>
        /// <param name="MsgId"></param>
        /// <returns></returns>
        public string ReadMessageDesc(int MsgId)
        {
            // SingleOrDefault yields null when no message has this id, so the method returns null
            // rather than throwing; two messages sharing the id would make it throw
            // InvalidOperationException.
            AppMessage objMsg = ReadAll().SingleOrDefault(o => o.ErrorId.Equals(MsgId));

            return objMsg != null ? objMsg.Description : null;
        }

        /// <summary>
        /// Read Message Object based on MessageId, in case of any Error Read from DB
        /// </summary>
        /// <param name="MsgId"></param>
        /// <returns></returns>
        public AppMessage ReadMessage(int MsgId)
        {
            return ReadAll().SingleOrDefault(o => o.ErrorId.Equals(MsgId));
        }

        /// <summary>
        /// Only a BaseException from the cache/file path switches to the database; the database
        /// result is returned but not put into the cache, so the next call tries the cache and the
        /// file again.
        /// </summary>
        private EntityCollection<AppMessage> ReadAll()
        {
            EntityCollection<AppMessage> coll = new EntityCollection<AppMessage>();
            try
            {
                coll = ReadMessagesFromCache();
            }
            catch (BaseException ex)
            {
                ExceptionManager.HandleDataLayerException(ex, false);
                coll = ReadMessageFromDB();
            }
            return coll;
        }

        /// <summary>
        /// Read Messages from Cache
        /// </summary>
        /// <returns></returns>
        private EntityCollection<AppMessage> ReadMessagesFromCache()
        {
            EntityCollection<AppMessage> coll = new EntityCollection<AppMessage>();

            string cacheName = ConfigManager.GetMessageCacheName;
            // A valid cache entry wins; otherwise the file is read, which also fills the cache
            // again for later calls.
            if (CacheManager.IsValidCache(cacheName))
            {
                coll = CacheManager.GetData(cacheName) as EntityCollection<AppMessage>;
            }
            else
            {
                coll = ReadMessageFromFile();
            }
            return coll;
        }

        private EntityCollection<AppMessage> ReadMessageFromFile()
        {
            EntityCollection<AppMessage> coll = new EntityCollection<AppMessage>();
            FileStream fs = null;
            try
            {
                //Create a file stream for reading the file
                string strFile = HostingEnvironment.MapPath(ConfigManager.GetMessageDataFilePath);
                fs = new FileStream(strFile, FileMode.Open, FileAccess.Read);
                //Deserialize the message from the file
                BinaryFormatter bf = new BinaryFormatter();
                // The file holds a BinaryFormatter-serialized EntityCollection<AppMessage>; after
                // deserializing, the collection is inserted into the cache under the configured
                // name, together with the resolved file path.
                coll = (EntityCollection<AppMessage>)bf.Deserialize(fs);

                //Add it to the cache
                CacheManager.Insert(ConfigManager.GetMessageCacheName, coll, strFile);
            }
            catch (FileNotFoundException ex)
            {
                // FileNotFoundException must be caught before IOException because it derives from
                // it; each file error is logged and rethrown as BaseException, which is exactly
                // what ReadAll catches to fall back to the database.
                ExceptionManager.HandleDataLayerException(ex, false);
                throw new BaseException("File Not Found");

            }
            catch (SerializationException ex)
            {
                ExceptionManager.HandleDataLayerException(ex, false);
                throw new BaseException("Failed to Deserialize");
            }
            catch (IOException ex)
            {
                ExceptionManager.HandleDataLayerException(ex, false);
                throw new BaseException("File is used by another process");
            }
            finally
            {
                //Close the file stream
                if (fs != null)
                    fs.Close();
            }

            return coll;
        }

        public EntityCollection<AppMessage> ReadMessageFromDB()
        {
            EntityCollection<AppMessage> coll = new EntityCollection<AppMessage>();
            try
            {
                EntityCollection<IDBParam> objList = new EntityCollection<IDBParam>();
                objList.Add(new DBParam("p_ref_cursor", DBParamType.RefCursor));
                // The procedure returns its rows through the p_ref_cursor output parameter; the
                // using block disposes the reader even if mapping a row fails.
                using (IDataReader reader = DBFacade.Oracle().ExecuteReader("PKG_LOGGER.READMESSAGE", objList))
                {
                    while (reader.Read())
                    {
                        AppMessage message = new AppMessage();
                        // error_id is converted without a DBNull check, so every row must carry
                        // one; the other columns stay unset when null. Columns choice_0 to
                        // choice_2 map to Choice1 to Choice3.
                        message.ErrorId = Convert.ToInt32(reader["error_id"]);
                        if (!DBNull.Value.Equals(reader["error_appl"])) message.ErrorAppl = reader["error_appl"].ToString();
                        if (!DBNull.Value.Equals(reader["error_typ"])) message.ErrorType = reader["error_typ"].ToString();
                        if (!DBNull.Value.Equals(reader["choice_0"])) message.Choice1 = reader["choice_0"].ToString();
                        if (!DBNull.Value.Equals(reader["choice_1"])) message.Choice2 = reader["choice_1"].ToString();
                        if (!DBNull.Value.Equals(reader["choice_2"])) message.Choice3 = reader["choice_2"].ToString();
                        if (!DBNull.Value.Equals(reader["dscr"])) message.Description = reader["dscr"].ToString();
                        if (!DBNull.Value.Equals(reader["gen_cat"])) message.Category = reader["gen_cat"].ToString();
                        if (!DBNull.Value.Equals(reader["aoc_code"])) message.AocCode = reader["aoc_code"].ToString();
                        coll.Add(message);
                    }
                }

            }
            catch (DataStoreException ex)
            {
                // Only DataStoreException is translated here; when this method runs inside
                // ReadAll's catch block, the resulting BaseException propagates out of ReadAll to
                // its caller.
                ExceptionManager.HandleDataLayerException(ex, false);
                throw new BaseException("Error in reading message from DB");
            }

            return coll;
        }
    }
}
