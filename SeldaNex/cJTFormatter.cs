/*
 * Formats values for display, either from their own text or through database lookups on a shared
 * connection. GetFormat hands back this instance when asked for an ICustomFormatter, so
 * String.Format with this provider sends each placeholder to Format. Format keeps the last
 * argument and its result, and reuses that result while the owning grid control is hidden. With a
 * connection and a format string, the work goes to cCommonSQL.Format. Every error yields an empty
 * string. cCounterFormatter overrides Format so that "COUNTER" and "EQUIP" formats call cCondition
 * lookups, and it uses CustomArg in place of the argument when it is set.
 */
using System;
using System.Windows.Forms;

using JTDBConn;
using WELDEBEX;
using JTLib;
using JTUserMessage;
using QuadaNix;


namespace SeldaNex
{
    #region cJTFormatter
    public class cJTFormatter : IFormatProvider, ICustomFormatter
    {
        /// <summary>
        /// When null, the base Format skips the status check and returns arg.ToString().
        /// </summary>
        protected cDBConn activeconn;
        /// <summary>
        /// Passed unchanged to cCommonSQL.Format as its last argument.
        /// </summary>
        protected string ssql;
        protected object custarg;
        public virtual object CustomArg
        {
            get { return custarg; }
            set { custarg = value; }
        }
        /// <summary>
        /// Cache for the previous call; Format writes both fields at the end of every call,
        /// including failed ones.
        /// </summary>
        protected object currentarg = null;
        protected string currentvalue = null;
        protected object parent;
        /// <summary>
        /// Only the value "cJTGridControl" is acted on, and it makes Format cast parent to that
        /// type to read Visible.
        /// </summary>
        protected string parenttype;

        #region cJTFormatter
        // Constructors
        public cJTFormatter()
            : base()
        { }

        public cJTFormatter(cDBConn conn)
            : this(conn, null)
        { }

        public cJTFormatter(cDBConn conn, string s_sql)
            : this(conn, s_sql, null, null)
        {}

        public cJTFormatter(cDBConn conn, string s_sql, object in_parent, string in_parenttype)
            : base()
        {
            this.activeconn = conn;
            ssql = s_sql;
            parent = in_parent;
            parenttype = in_parenttype;
        }
        #endregion

        #region IFormatProvider Members
        public object GetFormat(Type format)
        {
            // Any other requested type gets null, so callers fall back to their default
            // formatting.
            if (format == typeof(ICustomFormatter)) return this;
            else return null;
        }
        #endregion IFormatProvider Members

        // Format method
        #region Format
        public virtual string Format(string format, object arg, IFormatProvider provider)
        {
            bool b_visible = true;
            string s_return = "";
            try
            {
                if (parent != null)
                {
                    if (parenttype == "cJTGridControl")
                    {
                        if (!((cJTGridControl)parent).Visible)
                            b_visible = false;
                    }
                }
                if (b_visible)
                {
                    // The arguments are compared by reference, so a boxed number passed again is a
                    // new object and misses the cache, while the same string or object instance
                    // hits it.
                    if (currentvalue != null && currentarg == arg)
                    {
                        s_return = currentvalue;
                    }
                    else
                    {
                        if (activeconn != null)
                        {
                            // Any status other than "OK" raises cDBException, which is caught
                            // below and turns into an empty result.
                            if (activeconn.DBStatus() != "OK")
                                throw new cDBException("Cancel");
                            if (format == null)
                            {
                                if (arg is IFormattable)
                                    s_return = ((IFormattable)arg).ToString(format, provider);
                                else
                                    s_return = arg.ToString();
                            }
                            else
                            {
                                s_return = cCommonSQL.Format(activeconn, format, arg, custarg, ssql);
                            }
                        }
                        else
                        {
                            s_return = arg.ToString();
                        }
                    }
                }
                else
                {
                    // While hidden, the grid gets the last computed text whatever the argument, or
                    // "" if nothing has been cached yet.
                    if (currentvalue != null)
                        s_return = currentvalue;
                }
            }
            catch (cDBException)
            {
                s_return = "";
            }
            catch (Exception)
            {
                s_return = "";
            }
            // Even an empty result from an exception is cached, so a later call with the same arg
            // instance returns "" without retrying.
            currentvalue = s_return;
            currentarg = arg;
            return s_return;
        }
        #endregion Format
    }
    #endregion cJTFormatter




    #region cCounterFormatter
    public class cCounterFormatter : cJTFormatter
    {
        #region Constructors
        public cCounterFormatter(cDBConn conn)
            : base(conn)
        { }

        public cCounterFormatter(cDBConn conn, string s_sql)
            : base(conn, s_sql)
        { }
        #endregion Constructors

        #region Format
        public override string Format(string format, object arg, IFormatProvider provider)
        {
            try
            {
                if (activeconn.DBStatus() != "OK")
                    throw new cDBException("Cancel");
                if (format == null)
                {
                    if (arg is IFormattable)
                        return ((IFormattable)arg).ToString(format, provider);
                    else
                        return arg.ToString();
                }
                else
                {
                    // CustomArg takes precedence. For example, with CustomArg 17 and arg 5, the
                    // "COUNTER" lookup receives "17".
                    object o_useobj = custarg;
                    if (custarg == null)
                        o_useobj = arg;
                    if (o_useobj != null)
                    {
                        if (format == "COUNTER")
                        {
                            object o_cond = null;
                            return cCondition.GetCondName(activeconn, o_useobj.ToString(), false, o_cond);
                        }
                        else if (format == "EQUIP")
                        {
                            return cCondition.GetLocation(activeconn, o_useobj.ToString());
                        }
                        else
                            return arg.ToString();
                    }
                    else
                        return "";
                }
            }
            catch (cDBException)
            {
                return "";
            }
        }
        #endregion Format
    }
    #endregion cCounterFormatter
}
