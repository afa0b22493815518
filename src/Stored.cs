/*
 * Wraps calls to named SQL Server stored procedures so the rest of the program can run each one
 * with a single static method call. Every method follows the same path: it creates a new DataSql,
 * builds a SqlParameter array with MakeInParam for each input and, in all but QC_51, a final
 * MakeOutParam for @i. It runs the procedure whose name matches the method and converts the value
 * read back from @i to an int. QC_51 instead takes a SqlDataReader from RunProc and turns it into
 * a DataTable. Any exception is written to Log.error under the Node tag and becomes -1, except in
 * QC_51 (null) and QC_52 (0).
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace QCHAT_Code
{
    /// <summary>
    /// All useful members are static and share only the Node tag. Nothing has to be called first,
    /// and calls carry no state from one to the next inside this class.
    /// </summary>
    public class Stored
    {
        /// <summary>
        /// The constructor sets nothing, so an instance adds nothing beyond what the static methods
        /// already do.
        /// </summary>
        public Stored()
        {
        }
        /// <summary>
        /// Tag passed as the first argument to Log.error in every catch block. It is a public
        /// mutable static, so assigning it elsewhere changes the tag for all later log entries from
        /// this class.
        /// </summary>
        public static string Node = "Stored";
        public static int QC_O1(string orderid, string manid, double orderamount, string moneyid, int cid, string payip, string isvip)
        {
            try
            {
                DataSql DS = new DataSql();
                // The output parameter sits at index 7 because seven inputs come before it. The
                // index read on return must match its position: inserting another input ahead of
                // it without moving the index would convert that input's value instead of @i.
                SqlParameter[] parms = {
			DS.MakeInParam("@orderid",SqlDbType.VarChar,32,orderid),
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeInParam("@orderamount",SqlDbType.Float,8,orderamount),
			DS.MakeInParam("@moneyid",SqlDbType.VarChar,20,moneyid),
			DS.MakeInParam("@cid",SqlDbType.Int,4,cid),
			DS.MakeInParam("@payip",SqlDbType.VarChar,20,payip),
			DS.MakeInParam("@isvip",SqlDbType.VarChar,12,isvip),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                // The procedure name string must match the one on the server exactly. An unknown
                // name surfaces as an exception and lands in the catch below.
                DS.RunProc("QC_O1", parms);
                // Convert.ToInt32 on the output value throws if the procedure left @i as DBNull.
                // That exception is caught below, so an unset output reaches the caller as -1.
                return Convert.ToInt32(parms[7].Value);
            }
            catch (Exception e)
            {
                // Logs the whole exception text, stack trace included, under the Node tag before
                // the fallback value is returned.
                Log.error(Node, e.ToString());
                // A -1 here cannot be told apart from a procedure that itself set @i to -1.
                // Callers that branch on -1 treat both cases the same way.
                return -1;
            }
        }
        public static int QC_O2(string orderid, double dealAmount, string dealId)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@orderid",SqlDbType.VarChar,32,orderid),
			DS.MakeInParam("@dealAmount",SqlDbType.Float,4,dealAmount),
			DS.MakeInParam("@dealId",SqlDbType.VarChar,32,dealId),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                // Runs QC_O2. The outcome is only the integer in @i, or -1 if anything threw.
                DS.RunProc("QC_O2", parms);
                return Convert.ToInt32(parms[3].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_O3(string orderid, int Qlevle, int paytype, int t)
        {

            try
            {
                // A new GetServerSet is created on each call, and its sktime and vip1days,
                // vip2days and vip3days fields supply the durations added below.
                GetServerSet gss = new GetServerSet();
                // The base is the local server clock at the moment of the call, so the stored end
                // time depends on when this line runs, not on any earlier order time.
                DateTime payover = DateTime.Now;
                // Only t values of 1000, 2000, 2001 and 2002 change the time. Any other t falls
                // through with no default case, so payover stays at the current moment.
                switch (t)
                {
                    // For t = 1000 the offset is sktime minutes. For example, if sktime is 30 and
                    // the call runs at 10:00, payover becomes 10:30.
                    case 1000:
                        payover = payover.AddMinutes(gss.sktime);
                        break;
                    // For t = 2000 the offset is vip1days whole days. The vip1days value is passed
                    // to AddDays, so a value of 7 gives a time one week after now.
                    case 2000:
                        payover = payover.AddDays(gss.vip1days);
                        break;
                    // For t = 2001 the offset comes from vip2days instead of vip1days. Otherwise
                    // it works the same as the case above.
                    case 2001:
                        payover = payover.AddDays(gss.vip2days);
                        break;
                    // For t = 2002 the offset comes from vip3days. An overflow past
                    // DateTime.MaxValue would throw and be returned as -1 by the catch.
                    case 2002:
                        payover = payover.AddDays(gss.vip3days);
                        break;
                }

                // The computed payover goes in as a DateTime parameter, after the order id, Qlevle
                // and paytype.
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@orderid",SqlDbType.VarChar,32,orderid),
			DS.MakeInParam("@Qlevle",SqlDbType.Int,4,Qlevle),
			DS.MakeInParam("@paytype",SqlDbType.Int,4,paytype),
			DS.MakeInParam("@payover",SqlDbType.DateTime,8,payover),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_O3", parms);
                return Convert.ToInt32(parms[4].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_O4(string orderid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@orderid",SqlDbType.VarChar,32,orderid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_O4", parms);
                return Convert.ToInt32(parms[1].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }


        public static int QC_O5(string manid, int amount, string isvip)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeInParam("@isvip",SqlDbType.VarChar,12,isvip),
		  	DS.MakeInParam("@amount", SqlDbType.Int, 8, amount),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_O5", parms);
                return Convert.ToInt32(parms[3].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }

        public static int QC_O6(string body, string fromip, string girlid, string manid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@body",SqlDbType.VarChar,200,body),
			DS.MakeInParam("@fromip",SqlDbType.VarChar,32,fromip),
			DS.MakeInParam("@girlid",SqlDbType.VarChar,12,girlid),
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_O6", parms);
                return Convert.ToInt32(parms[4].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }

        public static int QC_O7(int t, string passwd, string nickname, string girllbnotic, string manid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@passwd",SqlDbType.VarChar,32,passwd),
			DS.MakeInParam("@nickname",SqlDbType.VarChar,20,nickname),
			DS.MakeInParam("@girllbnotic",SqlDbType.VarChar,50,girllbnotic),
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
		  	DS.MakeInParam("@t",SqlDbType.Int,4,t),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_O7", parms);
                return Convert.ToInt32(parms[5].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }

        public static int QC_O8(string manid, int remainPoint, int RMB)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeInParam("@remainPoint",SqlDbType.Int,8,remainPoint),
			DS.MakeInParam("@RMB",SqlDbType.Int,4,RMB),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_O8", parms);
                return Convert.ToInt32(parms[3].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_O9(string girlid, string rebody,int id)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@girlid",SqlDbType.VarChar,12,girlid),
			DS.MakeInParam("@rebody",SqlDbType.VarChar,200,rebody),
			DS.MakeInParam("@pid",SqlDbType.Int,4,id),
		  
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_O9", parms);
                return Convert.ToInt32(parms[3].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }

        public static int QC_10(string manid, string loginip)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeInParam("@loginip",SqlDbType.VarChar,20,loginip),
		  
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_10", parms);
                return Convert.ToInt32(parms[2].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_11(string manid, int cs, int t)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeInParam("@cs",SqlDbType.Int,4,cs),
			DS.MakeInParam("@t",SqlDbType.Int,4,t),
		  
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_11", parms);
                return Convert.ToInt32(parms[3].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_12(string manid, string passwd, string nickname, string qq, int uid, int point,  int hostid,  int sktime)
        {
            try
            {
                // These defaults apply whenever sktime is zero or negative: Qlevle 0 and an end
                // time of the current moment.
                int Qlevle = 0;
                DateTime payover = DateTime.Now;
                // A positive sktime raises Qlevle to 2 and pushes payover out by sktime minutes.
                // For example, sktime = 60 at 14:00 gives Qlevle 2 and a payover of 15:00. The raw
                // sktime is also sent as @sktime whatever its sign.
                if ( sktime > 0  )
                {
                    Qlevle = 2;
                    payover = payover.AddMinutes(sktime);
                }
                // The password is passed through Myfuncation.Encrypt with mode 1, a fixed string
                // literal is appended to that result, and the whole is passed through Encrypt(…,
                // 1) again. QC_16, QC_28, QC_30, QC_33, QC_43, QC_44 and QC_45 repeat the same
                // chain, so a value stored through one can be compared with a value built by
                // another.
                passwd = Myfuncation.Encrypt(Myfuncation.Encrypt(passwd, 1) + "PASSWORD_SALT_PLACEHOLDER", 1);
                DataSql DS = new DataSql();
                // The qq argument is bound to @email, and @isstop is always sent as 0 here. The
                // @passwd size of 32 applies to the value after the Encrypt chain, not to the raw
                // input.
                SqlParameter[] parms = {
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeInParam("@passwd",SqlDbType.VarChar,32,passwd),
			DS.MakeInParam("@nickname",SqlDbType.VarChar,20,nickname),
			DS.MakeInParam("@email",SqlDbType.VarChar,50,qq),
			DS.MakeInParam("@Qlevle",SqlDbType.Int,4,Qlevle),
			DS.MakeInParam("@uid",SqlDbType.Int,4,uid),
			DS.MakeInParam("@hostid",SqlDbType.Int,4,hostid),
			DS.MakeInParam("@isstop",SqlDbType.Int,4,0),
			DS.MakeInParam("@point",SqlDbType.Int,4,point),
			DS.MakeInParam("@sktime",SqlDbType.Int,4,sktime),
			DS.MakeInParam("@payover",SqlDbType.DateTime,8,payover),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_12", parms);
                return Convert.ToInt32(parms[11].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_13(string account, string lasstip, int t)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@account",SqlDbType.VarChar,12,account),
			DS.MakeInParam("@lastip",SqlDbType.VarChar,20,lasstip),
		  	DS.MakeInParam("@t",SqlDbType.Int,4,t),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_13", parms);
                return Convert.ToInt32(parms[3].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_14(string manid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_14", parms);
                return Convert.ToInt32(parms[1].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }

        public static int QC_15(string manid, string isvip, int t)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeInParam("@isvip",SqlDbType.VarChar,12,isvip),
		  	DS.MakeInParam("@t",SqlDbType.Int,4,t),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_15", parms);
                return Convert.ToInt32(parms[3].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_16(string account, string pwd, int t, string newacc)
        {

            try
            {
                // This is the same transformation as in QC_12. If it changes in one method and not
                // the others, passwords written by one path will stop matching values built by
                // another.
                pwd = Myfuncation.Encrypt(Myfuncation.Encrypt(pwd, 1) + "PASSWORD_SALT_PLACEHOLDER", 1);
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@account",SqlDbType.VarChar,12,account),
			DS.MakeInParam("@pwd",SqlDbType.VarChar,32,pwd),
		  	DS.MakeInParam("@t",SqlDbType.Int,4,t),
			DS.MakeInParam("@newacc",SqlDbType.VarChar,12,newacc),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_16", parms);
                return Convert.ToInt32(parms[4].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_17(string manid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_17", parms);
                return Convert.ToInt32(parms[1].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_18(string manid,int Qleve)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeInParam("@Qlevle",SqlDbType.Int,4,Qleve),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_18", parms);
                return Convert.ToInt32(parms[2].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_19(int uid, string isManager, int isstop, int t)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@uid",SqlDbType.Int,4,uid),
			DS.MakeInParam("@isManager",SqlDbType.VarChar,12,isManager),
			DS.MakeInParam("@isstop",SqlDbType.Int,4,isstop),
			DS.MakeInParam("@t",SqlDbType.Int,4,t),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_19", parms);
                return Convert.ToInt32(parms[4].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_20(int uid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@uid",SqlDbType.Int,4,uid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_20", parms);
                return Convert.ToInt32(parms[1].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_21(string girlid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@girlid",SqlDbType.VarChar,12,girlid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_21", parms);
                return Convert.ToInt32(parms[1].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_22(string qtitle, string qbody, int hostid, int istop)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@qtitle",SqlDbType.VarChar,100,qtitle),
			DS.MakeInParam("@qbody",SqlDbType.VarChar,8000,qbody),
			DS.MakeInParam("@hostid",SqlDbType.Int,4,hostid),
			DS.MakeInParam("@istop",SqlDbType.Int,4,istop),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_22", parms);
                return Convert.ToInt32(parms[4].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_23(string qtitle, string qbody, int qid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@qtitle",SqlDbType.VarChar,100,qtitle),
			DS.MakeInParam("@qbody",SqlDbType.VarChar,8000,qbody),
			DS.MakeInParam("@qid",SqlDbType.Int,4,qid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_23", parms);
                return Convert.ToInt32(parms[3].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_24(string manid, string nickname)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeInParam("@nickname",SqlDbType.VarChar,20,nickname),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_24", parms);
                return Convert.ToInt32(parms[2].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_25(string account, int t)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@account",SqlDbType.VarChar,12,account),
			DS.MakeInParam("@t",SqlDbType.Int,4,t),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_25", parms);
                return Convert.ToInt32(parms[2].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_26(string account, int isstop, int t)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@account",SqlDbType.VarChar,12,account),
			DS.MakeInParam("@isstop",SqlDbType.Int,4,isstop),
			DS.MakeInParam("@t",SqlDbType.Int,4,t),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_26", parms);
                return Convert.ToInt32(parms[3].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_27(string ltitle, string lalt, string lurl, int lid, int t, int hostid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@ltitle",SqlDbType.VarChar,50,ltitle),
			DS.MakeInParam("@lalt",SqlDbType.VarChar,50,lalt),
			DS.MakeInParam("@lurl",SqlDbType.VarChar,100,lurl),
			DS.MakeInParam("@lid",SqlDbType.Int,4,lid),
		  	DS.MakeInParam("@t",SqlDbType.Int,4,t),
			DS.MakeInParam("@hostid",SqlDbType.Int,4,hostid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_27", parms);
                return Convert.ToInt32(parms[6].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_28(string account, string pwd, int isstop, int hostid, int t)
        {
            try
            {
                pwd = Myfuncation.Encrypt(Myfuncation.Encrypt(pwd, 1) + "PASSWORD_SALT_PLACEHOLDER", 1);
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@account",SqlDbType.VarChar,12,account),
			DS.MakeInParam("@pwd",SqlDbType.VarChar,32,pwd),
			DS.MakeInParam("@isstop",SqlDbType.Int,4,isstop),
			DS.MakeInParam("@hostid",SqlDbType.Int,4,hostid),
			DS.MakeInParam("@t",SqlDbType.Int,4,t),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};

                DS.RunProc("QC_28", parms);
                return Convert.ToInt32(parms[5].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_29(string girllbfw, string girllb1, string girllb2, string girllb3, string girllb4, string girllb5, string girllb6, string girllbnotic, string girlqq, string girltel, string girlbank, int girlstar, string Evaluation, string girlid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@girllbfw",SqlDbType.VarChar,20,girllbfw),
			DS.MakeInParam("@girllb1",SqlDbType.VarChar,20,girllb1),
			DS.MakeInParam("@girllb2",SqlDbType.VarChar,20,girllb2),
			DS.MakeInParam("@girllb3",SqlDbType.VarChar,40,girllb3),
			DS.MakeInParam("@girllb4",SqlDbType.VarChar,11,girllb4),
			DS.MakeInParam("@girllb5",SqlDbType.VarChar,50,girllb5),
			DS.MakeInParam("@girllb6",SqlDbType.VarChar,50,girllb6),
			DS.MakeInParam("@girllbnotic",SqlDbType.VarChar,50,girllbnotic),
			DS.MakeInParam("@girlqq",SqlDbType.VarChar,12,girlqq),
			DS.MakeInParam("@girltel",SqlDbType.VarChar,13,girltel),
			DS.MakeInParam("@girlbank",SqlDbType.VarChar,100,girlbank),
			DS.MakeInParam("@girlstar",SqlDbType.Int,4,girlstar),
			DS.MakeInParam("@Evaluation",SqlDbType.VarChar,100,Evaluation),
			DS.MakeInParam("@girlid",SqlDbType.VarChar,12,girlid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_29", parms);
                return Convert.ToInt32(parms[14].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_30(int t, string passwd, string nickname, string manid)
        {
            try
            {
                passwd = Myfuncation.Encrypt(Myfuncation.Encrypt(passwd, 1) + "PASSWORD_SALT_PLACEHOLDER", 1);
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@passwd",SqlDbType.VarChar,32,passwd),
			DS.MakeInParam("@nickname",SqlDbType.VarChar,20,nickname),
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeInParam("@t",SqlDbType.Int,4,t),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_30", parms);
                return Convert.ToInt32(parms[4].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_31(int uid, double bpmoney, double bdmoney)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@uid",SqlDbType.Int,4,uid),
			DS.MakeInParam("@bpmoney",SqlDbType.Float,4,bpmoney),
			DS.MakeInParam("@bdmoney",SqlDbType.Float,4,bdmoney),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_31", parms);
                return Convert.ToInt32(parms[3].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_32(int qid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@qid",SqlDbType.Int,4,qid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_32", parms);
                return Convert.ToInt32(parms[1].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_33(string account, string pwd, string email, int isstop, int isuid, string qq, string bank, string bankcard, string bankname, string tel, string isManager, string Alipay, string website, string webDomain,  int hostid)
        {
            try
            {
                pwd = Myfuncation.Encrypt(Myfuncation.Encrypt(pwd, 1) + "PASSWORD_SALT_PLACEHOLDER", 1);
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@account",SqlDbType.VarChar,12,account),
			DS.MakeInParam("@pwd",SqlDbType.VarChar,32,pwd),
			DS.MakeInParam("@email",SqlDbType.VarChar,32,email),
			DS.MakeInParam("@isstop",SqlDbType.Int,4,isstop),
			DS.MakeInParam("@isuid",SqlDbType.Int,4,isuid),
			DS.MakeInParam("@qq",SqlDbType.VarChar,12,qq),
			DS.MakeInParam("@bank",SqlDbType.VarChar,32,bank),
			DS.MakeInParam("@bankcard",SqlDbType.VarChar,32,bankcard),
			DS.MakeInParam("@bankname",SqlDbType.VarChar,100,bankname),
			DS.MakeInParam("@tel",SqlDbType.VarChar,16,tel),
			DS.MakeInParam("@isManager",SqlDbType.VarChar,12,isManager),
			DS.MakeInParam("@Alipay",SqlDbType.VarChar,50,Alipay),
			DS.MakeInParam("@website",SqlDbType.VarChar,50,website),
			DS.MakeInParam("@webDomain",SqlDbType.VarChar,100,webDomain),
			DS.MakeInParam("@hostid",SqlDbType.Int,4,hostid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_33", parms);
                return Convert.ToInt32(parms[15].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_34(int hid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@hid",SqlDbType.Int,4,hid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_34", parms);
                return Convert.ToInt32(parms[1].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_37(int pid, int isstop,  int t)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@pid",SqlDbType.Int,4,pid),
			DS.MakeInParam("@isstop",SqlDbType.Int,4,isstop),
		  	DS.MakeInParam("@t",SqlDbType.Int,4,t),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_37", parms);
                return Convert.ToInt32(parms[3].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_38(string manid, string passwd, string nickname, int Qlevle, int remainPoint,  int hostid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeInParam("@passwd",SqlDbType.VarChar,32,passwd),
			DS.MakeInParam("@nickname",SqlDbType.VarChar,20,nickname),
			DS.MakeInParam("@Qlevle",SqlDbType.Int,4,Qlevle),
			DS.MakeInParam("@remainPoint",SqlDbType.Int,4,remainPoint),
			DS.MakeInParam("@hostid",SqlDbType.Int,4,hostid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_38", parms);
                return Convert.ToInt32(parms[6].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_39(string manid, int isstop)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeInParam("@isstop",SqlDbType.Int,4,isstop),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_39", parms);
                return Convert.ToInt32(parms[2].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_40(string manid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_40", parms);
                return Convert.ToInt32(parms[1].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_41(int uid, int isstop)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@uid",SqlDbType.Int,4,uid),
			DS.MakeInParam("@isstop",SqlDbType.Int,4,isstop),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_41", parms);
                return Convert.ToInt32(parms[2].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_42(int uid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@uid",SqlDbType.Int,4,uid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_42", parms);
                return Convert.ToInt32(parms[1].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_43(int uid,string pwd)
        {
            try
            {
                 pwd = Myfuncation.Encrypt(Myfuncation.Encrypt(pwd, 1) + "PASSWORD_SALT_PLACEHOLDER", 1);
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@uid",SqlDbType.Int,4,uid),
			DS.MakeInParam("@pwd",SqlDbType.VarChar,32,pwd),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_43", parms);
                return Convert.ToInt32(parms[2].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_44(int aid, string pwd, string aqx, int t)
        {
            try
            {
                // Only a non-empty pwd is transformed. An empty string is sent as an empty @pwd,
                // so the procedure receives "" rather than the Encrypt output for "".
                if (pwd != "")
                {
                    pwd = Myfuncation.Encrypt(Myfuncation.Encrypt(pwd, 1) + "PASSWORD_SALT_PLACEHOLDER", 1);
                }
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@aid",SqlDbType.Int,4,aid),
			DS.MakeInParam("@pwd",SqlDbType.VarChar,32,pwd),
			DS.MakeInParam("@aqx",SqlDbType.VarChar,100,aqx),
			DS.MakeInParam("@t",SqlDbType.Int,4,t),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_44", parms);
                return Convert.ToInt32(parms[4].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_45(string account, string pwd, int type,int hostid,string aqx)
        {
            try
            {
                pwd = Myfuncation.Encrypt(Myfuncation.Encrypt(pwd, 1) + "PASSWORD_SALT_PLACEHOLDER", 1);
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@account",SqlDbType.VarChar,12,account),
			DS.MakeInParam("@pwd",SqlDbType.VarChar,32,pwd),
			DS.MakeInParam("@type",SqlDbType.Int,4,type),
			DS.MakeInParam("@hostid",SqlDbType.Int,4,hostid),
			DS.MakeInParam("@aqx",SqlDbType.VarChar,100,aqx),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_45", parms);
                return Convert.ToInt32(parms[5].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_46(int bid, int bzt,string babout)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@bid",SqlDbType.Int,4,bid),
			DS.MakeInParam("@bzt",SqlDbType.Int,4,bzt),
			DS.MakeInParam("@babout",SqlDbType.VarChar,50,babout),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_46", parms);
                return Convert.ToInt32(parms[3].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_47(int hostid, string etitle,int etype, int eyes)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@hostid",SqlDbType.Int,4,hostid),
			DS.MakeInParam("@etitle",SqlDbType.VarChar,200,etitle),
			DS.MakeInParam("@etype",SqlDbType.Int,4,etype),
			DS.MakeInParam("@eyes",SqlDbType.Int,4,eyes),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_47", parms);
                return Convert.ToInt32(parms[4].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_48(int eid, string lbody, int lyes)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@eid",SqlDbType.Int,4,eid),
			DS.MakeInParam("@lbody",SqlDbType.VarChar,200,lbody),
			DS.MakeInParam("@lyes",SqlDbType.Int,4,lyes),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_48", parms);
                return Convert.ToInt32(parms[3].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_49(string manid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_49", parms);
                return Convert.ToInt32(parms[1].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static int QC_50(string manid, string passwd, string nickname, int Qlevle, int remainPoint, string welcome, int hostid)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@manid",SqlDbType.VarChar,12,manid),
			DS.MakeInParam("@passwd",SqlDbType.VarChar,32,passwd),
			DS.MakeInParam("@nickname",SqlDbType.VarChar,20,nickname),
			DS.MakeInParam("@Qlevle",SqlDbType.Int,4,Qlevle),
			DS.MakeInParam("@remainPoint",SqlDbType.Int,4,remainPoint),
			DS.MakeInParam("@welcome",SqlDbType.VarChar,100,welcome),
			DS.MakeInParam("@hostid",SqlDbType.Int,4,hostid),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_50", parms);
                return Convert.ToInt32(parms[7].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                return -1;
            }
        }
        public static DataTable QC_51(int hostid, string isManager, string so, int tp,int pageindex)
        {
            try
            {
                DataSql DS = new DataSql();
                // There is no output parameter in this array. The result comes back through the
                // reader, not through @i.
                SqlParameter[] parms = {
			DS.MakeInParam("@hostid",SqlDbType.Int,4,hostid),
			DS.MakeInParam("@isManager",SqlDbType.VarChar,16,isManager),
			DS.MakeInParam("@so",SqlDbType.VarChar,16,so),
			DS.MakeInParam("@tp",SqlDbType.Int,4,tp),
			DS.MakeInParam("@pi",SqlDbType.Int,4,pageindex)
		   };
                // dr starts as null and is filled by the out argument of this RunProc overload.
                SqlDataReader dr = null;
                DS.RunProc("QC_51", parms, out dr);
                // Myfuncation.ConvertDataReaderToDataTable builds the returned table from the
                // reader.
                return Myfuncation.ConvertDataReaderToDataTable(dr);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                // On any exception the caller gets null, not an empty table, so callers must check
                // for null before reading rows.
                return null;
            }
        }
        public static int QC_52(int hostid, string isManager, string so, int tp)
        {
            try
            {
                DataSql DS = new DataSql();
                SqlParameter[] parms = {
			DS.MakeInParam("@hostid",SqlDbType.Int,4,hostid),
			DS.MakeInParam("@isManager",SqlDbType.VarChar,16,isManager),
			DS.MakeInParam("@so",SqlDbType.VarChar,16,so),
			DS.MakeInParam("@tp",SqlDbType.Int,4,tp),
			DS.MakeOutParam("@i",SqlDbType.Int,4)};
                DS.RunProc("QC_52", parms);
                return Convert.ToInt32(parms[4].Value);
            }
            catch (Exception e)
            {
                Log.error(Node, e.ToString());
                // Unlike the other int methods, a failure here returns 0, not -1, so an error
                // reads the same as a procedure result of 0.
                return 0;
            }
        }
    }
}
