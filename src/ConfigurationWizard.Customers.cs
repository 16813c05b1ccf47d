/*
 * Looks up platform property identifiers by symbol and copies a consumer from the source bank into
 * the platform database as a Customer. The two property wrappers share one query that differs only
 * in the profile flag. A failed property query is logged as a critical error and gives null.
 * InsertCustomerInDb overwrites the caller's UniCommand text and fills a DataSet with the consumer
 * and six levels of its tree nodes. It then matches the platform Customer by document number,
 * inserting a new one or, when asked, overwriting the name and address. Progress goes into the
 * caller's logData string, and the outcome is a bool plus the ref customer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Devart.Data.Universal;

using ceData.Context;

using ceBasicTypes;

using ceConfigurationWizard.Model.Properties;

namespace ceConfigurationWizard.Model
{
    public partial class ConfigurationWizard : VisualObject<IConfigurationWizardView>
    {
        #region Справочники свойств

        /// <summary>
        /// Свойства итоговых значений платформы
        /// </summary>
        /// <returns>Словарь "символ свойства - идентификатор свойства" или null при ошибке</returns>
        private Dictionary<string, int> GetListValueProperty(ceDataContext context, List<string> symbols)
        {
            return GetListProperty(context, symbols, false);
        }

        /// <summary>
        /// Свойства профилей (получасовок) платформы
        /// </summary>
        /// <returns>Словарь "символ свойства - идентификатор свойства" или null при ошибке</returns>
        private Dictionary<string, int> GetListValuePropertyProfiles(ceDataContext context, List<string> symbols)
        {
            return GetListProperty(context, symbols, true);
        }

        /// <summary>
        /// isProfile chooses which part of RefProperties is searched: profile properties or
        /// total-value properties.
        /// </summary>
        private Dictionary<string, int> GetListProperty(ceDataContext context, List<string> symbols, bool isProfile)
        {
            try
            {
                // Symbols that match no row are simply absent from the result. Two properties with
                // the same symbol and flag make ToDictionary throw ArgumentException, which is
                // caught below just like a database error.
                return context.RefProperties.Where(w => w.IsProfile == isProfile && symbols.Contains(w.Symbol))
                              .ToDictionary(k => k.Symbol, k => k.PropertyId);
            }
            catch (Exception e)
            {
                WriteToLog(string.Format(Resources.ErrorSelect, "RefProperties", e.Message), string.Empty, e, BaseState.ErrorCritical);
                // Callers must tell null (failure) apart from an empty dictionary (no symbol
                // matched).
                return null;
            }
        }

        #endregion

        #region Абонент

        /// <summary>
        /// Находит абонента каналов в банке АИИС-1 и заносит его в БД
        /// </summary>
        /// <param name="logData">строка для записи информации о работе</param>
        /// <param name="customer">найденный или добавленный абонент</param>
        /// <param name="context">контекст БД</param>
        /// <param name="cmd">UniCommand для выборки данных из источника</param>
        /// <param name="condition">условие по идентификаторам каналов (t - CONSUMER)</param>
        /// <param name="isReplace">перезаписывать данные абонента</param>
        /// <returns>Абонент определён</returns>
        private bool InsertCustomerInDb(ref string logData, ref Customer customer, ceDataContext context, UniCommand cmd, string condition, bool isReplace)
        {
            var dataSet = new DataSet();

            try
            {
                // The condition is appended verbatim after where and must refer to CONSUMER by the
                // alias t. The left joins climb from the consumer's node tr6 up to tr1, so a
                // missing level nulls that column and every level above it instead of dropping the
                // row.
                cmd.CommandText = @"select t.idconsumer, t.docnum, t.firstname, t.secondname, t.lastname, t.numapartment, 
                                            tr6.name FLAT, tr5.name KORPUS, tr4.name ZDANIE, tr3.name STREET, tr2.name CITY, tr1.name REGN 
                                            from CONSUMER t
                                            left join treelogical tr6 on t.idtreenode=tr6.idtree
                                            left join treelogical tr5 on tr6.idparent=tr5.idtree
                                            left join treelogical tr4 on tr5.idparent=tr4.idtree
                                            left join treelogical tr3 on tr4.idparent=tr3.idtree
                                            left join treelogical tr2 on tr3.idparent=tr2.idtree
                                            left join treelogical tr1 on tr2.idparent=tr1.idtree where " + condition;

                new UniDataAdapter { SelectCommand = cmd }.Fill(dataSet, "Consumer");
            }
            catch (Exception e)
            {
                // Query errors go into logData instead of being thrown, and customer keeps the
                // value the caller passed.
                WriteLogData(ref logData, string.Format(Resources.ErrorSelect, Resources.QueryHomeTree, CreateMessageError(e)), true);
                return false;
            }

            var rows = dataSet.Tables["Consumer"].AsEnumerable().ToList();

            // No matching consumer gives false and, unlike the other false results, writes nothing
            // to logData.
            if (!rows.Any())
                return false;

            // Rows are counted by distinct IDCONSUMER, so repeated rows for one consumer pass. A
            // condition matching consumers 5 and 7 gives two ids and is rejected.
            if (rows.Select(s => Convert.ToInt32(s["IDCONSUMER"])).Distinct().Count() > 1)
            {
                WriteLogData(ref logData, Resources.MoreThenOneValue, true);
                return false;
            }

            var row = rows.First();
            var number = row["DOCNUM"].ToString();
            // Null columns arrive as DBNull, whose ToString is empty, so they are dropped like
            // empty strings. For example, LASTNAME "A", FIRSTNAME "B" and a null SECONDNAME give
            // "A B".
            var name = string.Join(" ", new[] { row["LASTNAME"], row["FIRSTNAME"], row["SECONDNAME"] }
                                      .Select(s => s.ToString()).Where(w => !string.IsNullOrEmpty(w)));
            // The address runs from the top tree level down to the apartment number, and missing
            // parts leave no empty slots. For example, only REGN "R" and STREET "S" give "R, S".
            var address = string.Join(", ", new[] { row["REGN"], row["CITY"], row["STREET"], row["ZDANIE"], row["KORPUS"], row["FLAT"], row["NUMAPARTMENT"] }
                                      .Select(s => s.ToString()).Where(w => !string.IsNullOrEmpty(w)));

            try
            {
                // The document number is the only field used for matching.
                var customerInDb = context.Customers.FirstOrDefault(s => s.Number == number);

                if (customerInDb == null)
                {
                    customerInDb = new Customer { Number = number, Name = name, Address = address };

                    context.Customers.InsertOnSubmit(customerInDb);
                    // The new record is saved before returning. This call also writes any other
                    // changes still pending in the caller's context.
                    context.SubmitChanges();

                    WriteLogData(ref logData, string.Format(Resources.AddedCustomer, name, number), true);
                }
                else
                {
                    // With isReplace the last argument is false and the Updated text below follows
                    // this message; without it the argument is true and nothing follows.
                    WriteLogData(ref logData, name + " " + Resources.ExistInDb, !isReplace);

                    // Number is kept. Name and address are overwritten from the current row even
                    // when they came out empty.
                    if (isReplace)
                    {
                        customerInDb.Name = name;
                        customerInDb.Address = address;
                        context.SubmitChanges();

                        WriteLogData(ref logData, ", " + Resources.Updated, true);
                    }
                }

                // customer is assigned only on success, for both a new and an existing record.
                customer = customerInDb;
            }
            catch (Exception e)
            {
                WriteLogData(ref logData, string.Format(Resources.ErrorInsert, "Customers", CreateMessageError(e)), true);
                return false;
            }

            return true;
        }

        #endregion
    }
}
