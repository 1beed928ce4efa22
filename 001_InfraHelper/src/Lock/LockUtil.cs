/*
 * Looks up per-program lock settings in an XML file whose path comes from ConfigManager: the
 * package that performs the lock and an elapsed time. Each public member reloads and parses the
 * whole file without caching, so file changes are seen on the next call. Programs without an entry
 * fall back to PKG_LOCK.LockCommon and to the elapsed time of the entry named COMMON.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Xml.Linq;
using System.Xml.XPath;
using Infra.Helper.Log;
using Infra.Helper.Error;
using Infra.Helper.Common;
using Infra.Helper.DataAccess;

namespace Infra.Helper.Lock
{
    public static class LockUtil
    {
        #region " Private Methods "
        private static EntityCollection<LockReference> ReadLockRefFromFile()
        {
            EntityCollection<LockReference> objLockRefs = new EntityCollection<LockReference>();

            string LockRefDataFilePath = ConfigManager.GetLockRefDataFilePath;

            try
            {
                XDocument SourceXML = XDocument.Load(LockRefDataFilePath);

                // Expects LOCK_REFS/LOCK_REF elements, each with PROGRAM_UID, PROGRAM_NAME,
                // ELAPSED_TIME and PKG_NAME. The query is deferred, so a missing child or a
                // non-numeric id or time throws during the foreach below, still inside the try.
                var LockRef = from sg in SourceXML.Elements("LOCK_REFS").Elements("LOCK_REF")

                              select new
                              {
                                  ProgramUid = Convert.ToInt64(sg.Element("PROGRAM_UID").Value, CultureInfo.InvariantCulture),
                                  ProgramName = sg.Element("PROGRAM_NAME").Value,
                                  ElapsedTime = Convert.ToInt32(sg.Element("ELAPSED_TIME").Value, CultureInfo.InvariantCulture),
                                  PkgName = sg.Element("PKG_NAME").Value
                              };
                
                foreach (var lref in LockRef)
                {
                    LockReference objLockRef = new LockReference(lref.ProgramUid);
                    objLockRef.PkgName = lref.PkgName;
                    objLockRef.ProgramName = lref.ProgramName;
                    objLockRef.ElapsedTime = lref.ElapsedTime;
                    objLockRefs.Add(objLockRef);
                }
            }
            catch (System.IO.FileNotFoundException fe)
            {
                // Only a missing file is wrapped in BaseException; parse and conversion errors
                // propagate as they are.
                throw new BaseException("File Not Found", fe);
            }
           
            return objLockRefs;
        }


        private static EntityCollection<LockReference> ReadLockRefs()
        {
            return ReadLockRefFromFile();
        }
        #endregion
        
        #region " Public Methods "


        public static string ReadPkgName(long? ProgramId)
        {
            EntityCollection<LockReference> objLockRef = ReadLockRefs();
            EntityCollection<LockReference> objLockRefPkg = objLockRef.Filter(m => (m.ProgramUid.Equals(ProgramId)));
            // The checks run in order, no entry first and then id 1. So id 5 with no entry and id
            // 1 with its own entry both get PKG_LOCK.LockCommon, and a null ProgramId matches
            // nothing and gets it too.
            string strPkgName = string.Empty;
            //1 is reserved for Common Lock
            if (objLockRefPkg.Count == 0) strPkgName = "PKG_LOCK.LockCommon";
            else if (ProgramId == 1) strPkgName = "PKG_LOCK.LockCommon";
            else strPkgName = objLockRefPkg[0].PkgName;

           
            return strPkgName;
        }


        /// <summary>
        /// Recurses at most once: the COMMON id is taken from an entry in the file, so the second
        /// lookup finds it.
        /// </summary>
        public static int ReadElapsedTime(long ProgramId)
        {
            EntityCollection<LockReference> objLockRef = ReadLockRefs();
            EntityCollection<LockReference> objLockRefPkg = objLockRef.Filter(m => (m.ProgramUid.Equals(ProgramId)));
            //a program with no entry locks through PKG_LOCK.LockCommon, so it takes the COMMON program's time
            if (objLockRefPkg.Count == 0) return ReadElapsedTime(ReadDefaultProgramId);

            return objLockRefPkg[0].ElapsedTime;
        }


        public static long ReadDefaultProgramId
        {
            get
            {
                EntityCollection<LockReference> objLockRef = ReadLockRefs();
                // Takes the first entry named COMMON, compared case-sensitively.
                EntityCollection<LockReference> objLockRefPkg = objLockRef.Filter(m => (m.ProgramName.Equals("COMMON")));

                return objLockRefPkg[0].ProgramUid;
            }
        }
        #endregion

    }
}
