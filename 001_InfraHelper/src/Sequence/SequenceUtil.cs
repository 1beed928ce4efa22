namespace Infra.Helper.Sequence
{
    using Infra.Helper.DataAccess;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Linq;
    using Infra.Helper.Common;
    using System;
    using System.Data;
    using System.Text;
    using Infra.Helper.Error;

    /// <summary>
    /// Sequence generation utility functions
    /// To support generating multiple sequence values and assigning them to their destination at once.
    /// Minimising database access to retrieve sequences
    /// </summary>
    public static class SequenceUtil
    {
        /// <summary>
        /// Updates the input object with new sequence values, initialises {T}.Value to null
        /// </summary>
        /// <param name="data">Object to be updated with generated sequences</param>
        /// <returns>Retrun SequenceResult</returns>
        public static SequenceResult UpdateSequence(ISequence data)
        {            
            Dictionary<string, List<UID>> sequenceInfos = new Dictionary<string, List<UID>>();
           
            // Collect all sequence requirements by checking ISequence and UID
            GetSequenceInfo(data, sequenceInfos);
            if (sequenceInfos.Count == 0)
            {
                return SequenceResult.NothingToDo;
            }
          
            // Collate requirements into a string. Example request: Sequence1:10;Sequence5:3;Sequence24:1
            string seqReqs = ConvertSequenceRequirementToString(sequenceInfos);
            if (!string.IsNullOrWhiteSpace(seqReqs))
            {
                 // Call database procedure or function to get sequences
                 string allSeqResult = GetDBSequence(seqReqs);    // Try to fetch all sequences from database
                  if (string.IsNullOrWhiteSpace(allSeqResult))
                  {
                      return SequenceResult.Incomplete;
                  }

                  // Parse response into sequence arrays
                  // Response should be a string like
                  // "Sequence1:11,12,13,...,20;Sequence5:XXX,YYY,ZZZ;Sequence24:AAA"
                  
                  string[] sequenceResults = null;
                  string[] seqResult = null;
                  // Split multiple sequence-result pairs
                  string[] seqResultPairs = allSeqResult.Split(new char[] { ';' });
                  List<UID> uids = null;
                  int seqReq = 0;
                  int assigned = 0;
                  long? value = default(long?);
                  SequenceResult result = SequenceResult.Incomplete;
                  if (seqResultPairs != null)
                  {
                      result = SequenceResult.Complete;
                      for (int index = 0; index < seqResultPairs.Length; index++)
                      {
                          if (!string.IsNullOrWhiteSpace(seqResultPairs[index]))
                          {
                              // For each pair, split sequence name and the results
                              sequenceResults = seqResultPairs[index].Split(new char[] { ':' });

                              // Inside pair, check for correct format.
                              if ((sequenceResults != null) && (sequenceResults.Length > 1) && !string.IsNullOrWhiteSpace(sequenceResults[0]) && !string.IsNullOrWhiteSpace(sequenceResults[1]))
                              {
                                  // Get the sequence results only if a sequence requirement is considered valid
                                  if (sequenceInfos.ContainsKey(sequenceResults[0]))
                                  {
                                      // Assign the sequence values to corresponding UIDs
                                      uids = sequenceInfos[sequenceResults[0]];
                                      seqReq = uids.Count();
                                      seqResult = sequenceResults[1].Split(new char[] { ',' });

                                      // Check response integrity for individual sequence
                                      if (result == SequenceResult.Complete)
                                      {
                                          if ((seqResult == null) || (seqResult.Length < seqReq))
                                          {
                                              result = SequenceResult.Incomplete;
                                          }
                                      }

                                      // Assign corresponding sequence numbers to related UIDs
                                      assigned = 0;
                                      if (seqReq > 0)
                                      {
                                          for (int i = 0; i < seqResult.Length; i++)
                                          {
                                              if (!string.IsNullOrWhiteSpace(seqResult[i]))
                                              {
                                                  value = default(long?);
                                                  try
                                                  {
                                                      value = long.Parse(seqResult[i]);
                                                  }
                                                  catch (Exception)
                                                  {
                                                      value = default(long?);
                                                  }

                                                  // Check integrity of the sequence value
                                                  if (value.HasValue)
                                                  {
                                                      // if all goes well, assign the value
                                                      uids[assigned].Value = value;
                                                      assigned++;

                                                      // Check if assigned sequences are equal to requirements, break if fulfilled
                                                      // break here for performance improvements
                                                      if (assigned >= seqReq)
                                                      {
                                                          break;
                                                      }
                                                  }
                                              }
                                          }
                                      }

                                      // Check if sequence integrity is maintained, even after getting sequences from database
                                      if (result == SequenceResult.Complete)
                                      {
                                          if (assigned < uids.Count())
                                          {
                                              result = SequenceResult.Incomplete;
                                          }
                                      }
                                  }
                              }
                          }
                      }

                      // A sequence the reply left out leaves its UIDs unassigned
                      if (sequenceInfos.Values.Any(list => list.Any(u => !u.Value.HasValue)))
                      {
                          result = SequenceResult.Incomplete;
                      }

                      return result;
                  }
                  else
                  {
                      return SequenceResult.Incomplete;
                  }
            }

            return SequenceResult.NothingToDo;
        }

        /// <summary>
        /// Checks for ISequence and UID type properties to extract sequence requirements
        /// </summary>
        /// <param name="data">Object to be processed</param>
        /// <param name="sequenceInfos">SequenceRequirement dictionary to populate</param>
        private static void GetSequenceInfo(ISequence data, Dictionary<string, List<UID>> sequenceInfos)
        {
            if (data != null)
            {
                // Process all properties of input data to find 
                    // UIDs
                    // ISequence
                        // GetSequenceInfo(above) recursively on all ISequence memebers

                // Get object type
                Type dataType = data.GetType();

                // Get object properties
                PropertyInfo[] properties = dataType.GetProperties();
                PropertyInfo property = null;
                if ((properties != null) && (properties.Length > 0))
                {
                    // Special object types of interest
                    Type sequenceListType = typeof(IEnumerable<ISequence>);
                    Type seqNameAttr = typeof(SequenceNameAttribute);
                    SequenceNameAttribute snaAttr = null;
                    IEnumerable<ISequence> iSeqs = null;
                    List<UID> uids = null;
                    Type uidType = typeof(UID);
                    Type propertyType = null;
                    object[] customAttributes = null;
                    object value = null;
                    UID uid = null;
                    for (int index = 0; index < properties.Length; index++)
                    {
                        // Iterate through all properties, looking for either UIDs or ISequences
                        property = properties[index];
                        if ((property != null) && (property.PropertyType != null))
                        {
                            propertyType = property.PropertyType;
                            if ((propertyType == uidType) || (property.PropertyType.IsSubclassOf(uidType)))
                            {
                                uid = null;
                                // If It's a UID, handle appropriately
                                // Read property.GetCustomAttribute to get sequence name
                                value = property.GetValue(data, null);
                                if (value == null)
                                {
                                    // if the value is null, and type is just a UID, assign default UID constructor to implicitly assign null
                                    // If sub class its users discretion to assign default and read it out!
                                    if (propertyType == uidType)
                                    {
                                        uid = new UID();
                                        property.SetValue(data, uid, null);
                                    }
                                }
                                else
                                {
                                    uid = value as UID;
                                }

                                // No harm in repeated sequence registration!
                                if ((uid == null) || (uid.Value.HasValue))
                                {
                                    continue;
                                }

                                customAttributes = property.GetCustomAttributes(seqNameAttr, true);
                                if ((customAttributes != null) && (customAttributes.Length > 0))
                                {
                                    for (int attIndex = 0; attIndex < customAttributes.Length; attIndex++)
                                    {
                                        snaAttr = customAttributes[attIndex] as SequenceNameAttribute;
                                        if ((snaAttr != null) && (!string.IsNullOrWhiteSpace(snaAttr.Name)))
                                        {
                                            // Found custom attribute
                                            // Get Sequence Name
                                            // Add the UID to the dictionary
                                            if (sequenceInfos.ContainsKey(snaAttr.Name))
                                            {
                                                uids = sequenceInfos[snaAttr.Name];
                                            }
                                            else
                                            {
                                                // Add new sequence 
                                                uids = new List<UID>();
                                                sequenceInfos[snaAttr.Name] = uids;
                                            }

                                            uids.Add(uid);

                                            // Should not have duplicate sequence attribute on same member
                                            break;
                                        }
                                    }
                                }
                            }
                            else if (sequenceListType.IsAssignableFrom(propertyType))
                            {
                                // if ISequence, read the ISequence Value and recursively call GetSequenceInfo with the value
                                value = property.GetValue(data, null);
                                iSeqs = value as IEnumerable<ISequence>;
                                if (iSeqs != null)
                                {
                                    // No harm in repeating sequence request function even if original ISequence points to same member
                                    foreach (ISequence iSeq in iSeqs)
                                    {
                                        GetSequenceInfo(iSeq, sequenceInfos);
                                    }
                                }

                                // if ISequence is taken to be null, just avoid the loop above
                            }
                            else if (propertyType == typeof(ISequence))
                            {
                                // a single ISequence member is processed the same way
                                GetSequenceInfo(property.GetValue(data, null) as ISequence, sequenceInfos);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the sequenceInfo into a string based semicolon separated format
        /// </summary>
        /// <param name="sequenceInfos">Dictionary to convert</param>
        /// <returns>Retrurns the collated sequence requirement</returns>
        private static string ConvertSequenceRequirementToString(Dictionary<string, List<UID>> sequenceInfos)
        {
            if ((sequenceInfos == null) || (sequenceInfos.Keys == null))
            {
                return null;
            }

            int seqReq = 0;
            List<UID> uids = null;
            StringBuilder reqBuilder = new StringBuilder();
            
            // Iterate through all keys, append their sequence requirement to the string, semicolon separated
            foreach (string seqName in sequenceInfos.Keys)
            {
                if (!string.IsNullOrWhiteSpace(seqName))
                {
                    uids = sequenceInfos[seqName];
                    if (uids != null)
                    {
                        seqReq = uids.Count;
                        if (seqReq > 0)
                        {
                            if (reqBuilder.Length > 0)
                            {
                                reqBuilder.Append(";");
                            }

                            reqBuilder.Append(seqName);
                            reqBuilder.Append(":");
                            reqBuilder.Append(seqReq);
                        }
                    }
                }
            }

            return reqBuilder.ToString();
        }

        /// <summary>
        /// Tries to get sequence from database
        /// </summary>
        /// <param name="sequenceRequirements">Sequence requirement</param>
        /// <returns>Returns the resulted sequence string</returns>
        private static string GetDBSequence(string sequenceRequirements)
        {
            DBParam outParam = new DBParam("p_result", DBParamType.OutParameter);
            EntityCollection<IDBParam> dbParams = new EntityCollection<IDBParam>();
            dbParams.Add(new DBParam("p_seq_info", sequenceRequirements, System.Data.DbType.String));
            dbParams.Add(outParam);
            DBFacade.Oracle().ExecuteNonQuery("GetSequences", dbParams);
            return outParam.ParamValue as string;
        }
    }
}
