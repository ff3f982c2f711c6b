/*
 * Declares the H5 SDK's numeric vocabulary as compile-time constants. There are three kinds:
 * message ids named H5SDK_MSG_*, field tag numbers named *_TAG_*, and the small enumerated values
 * that some fields take, each listed just after the tag it is named for. The class has no fields,
 * methods or state, so there is no call order to respect. The three kinds share one integer space,
 * and the same number can appear in more than one of them. A value therefore only means something
 * together with the kind of slot it is written into or read from.
 */
namespace Alnonex.H5.SDK
{
	/// <summary>
	/// Every member is a public const. The C# compiler copies const values into each assembly that
	/// uses them, so changing a number here does nothing for callers that were already built until
	/// they are recompiled. Changing a constant's declared type (int, uint, byte, sbyte) can also
	/// change which overload a caller binds to.
	/// </summary>
	public class H5TagDef
	{
		/// <summary>
		/// Holds 0, a value that also appears as REQUEST and as the first value of several
		/// enumerations below. A bare 0 cannot tell which of these it stands for.
		/// </summary>
		public const int H5PROTO_HEAD_INFO = 0;

		/// <summary>
		/// Message ids are grouped in blocks of a thousand by their leading digits. Going by the
		/// names, these are 1xxx session handling, 2xxx reference data, 3xxx snapshots and level-2
		/// data, 4xxx subscriptions, 6xxx trends, candles and ticks, and 8xxx to 10xxx blocks, fund
		/// flow and code selection.
		/// </summary>
		public const int H5SDK_MSG_LOGIN = 1001;

		public const int H5SDK_MSG_LOGOUT = 1002;

		public const int H5SDK_MSG_HEARTBEAT = 1003;

		public const int H5SDK_SERVER_INFO = 1004;

		/// <summary>
		/// Declared before REGISTER even though its value is higher (1006 versus 1005). Declaration
		/// order is not numeric order anywhere in this class, so search for a value before adding a
		/// new one.
		/// </summary>
		public const int H5SDK_MSG_BATCH = 1006;

		public const int H5SDK_MSG_REGISTER = 1005;

		public const int H5SDK_MSG_CHANGE_USER_INFO = 1007;

		public const int H5SDK_MSG_USER_KICK_OFF = 1008;

		public const int H5SDK_MSG_PUSH_USER_AUTH = 1009;

		public const int H5SDK_MSG_PUSH_USER_REQ = 1010;

		public const int H5SDK_MSG_FILE = 2001;

		public const int H5SDK_MSG_MARKET_TYPES = 2002;

		public const int H5SDK_MSG_MARKET_REFERENCE = 2003;

		public const int H5SDK_MSG_UNDERLYING_CODE = 2004;

		public const int H5SDK_MSG_EXER = 2005;

		public const int H5SDK_MSG_F10_INDEX = 2006;

		public const int H5SDK_MSG_F10_TXT = 2007;

		public const int H5SDK_MSG_CODE_PROPERTY = 2008;

		public const int H5SDK_MSG_EXER_BY_DATE = 2009;

		/// <summary>
		/// Shares the 3xxx block with KEYBOARD_WIZARD, which has no MSG_ infix in its name. The
		/// prefix alone does not mark every message id.
		/// </summary>
		public const int H5SDK_MSG_SNAPSHOT = 3001;

		public const int H5SDK_KEYBOARD_WIZARD = 3002;

		public const int H5SDK_MSG_L2_TRANSCATION = 3003;

		public const int H5SDK_MSG_L2_ORDER = 3004;

		public const int H5SDK_MSG_NEEQ_XYZRSB = 3005;

		public const int H5SDK_MSG_HK_BROKER_QUEUE = 3006;

		public const int H5SDK_MSG_HK_VCM = 3007;

		public const int H5SDK_MSG_HK_CAS = 3008;

		/// <summary>
		/// Most subscription ids sit exactly 999 above the data message they name. For example,
		/// L2_TRANSCATION is 3003 and SUBSCRIBE_L2_TRANSCATION is 4002, and HK_CAS is 3008 and
		/// SUBSCRIBE_HK_CAS is 4007. This offset fails for the plain pair, since SNAPSHOT 3001 +
		/// 999 = 4000, not 4001, so look ids up by name rather than deriving them.
		/// </summary>
		public const int H5SDK_MSG_SUBSCRIBE = 4001;

		public const int H5SDK_MSG_SUBSCRIBE_L2_TRANSCATION = 4002;

		public const int H5SDK_MSG_SUBSCRIBE_L2_ORDER = 4003;

		public const int H5SDK_MSG_SUBSCRIBE_NEEQ_XYZRSB = 4004;

		public const int H5SDK_MSG_SUBSCRIBE_HK_BQ = 4005;

		public const int H5SDK_MSG_SUBSCRIBE_HK_VCM = 4006;

		public const int H5SDK_MSG_SUBSCRIBE_HK_CAS = 4007;

		/// <summary>
		/// The subscription block jumps from 4007 straight to 4011. No constant here has the values
		/// 4008 to 4010.
		/// </summary>
		public const int H5SDK_MSG_SUBSCRIBE_BY_MARKET = 4011;

		public const int H5SDK_MSG_SORT = 5001;

		public const int H5SDK_MSG_TREND = 6001;

		/// <summary>
		/// The candle requests come as an offset-based and a range-based form. The settlement pair
		/// further down reverses their order, putting range at 6013 before offset at 6014.
		/// </summary>
		public const int H5SDK_MSG_CANDLE_BY_OFFSET = 6002;

		public const int H5SDK_MSG_CANDLE_BY_RANGE = 6003;

		public const int H5SDK_MSG_TICK_MIN = 6004;

		public const int H5SDK_MSG_TICK_DIRECTION = 6005;

		public const int H5SDK_MSG_CANDLE_BY_RANGE_MAINTAIN = 6006;

		public const int H5SDK_MSG_DAY5_TREND = 6007;

		public const int H5SDK_MSG_TICK_SNAPSHOT = 6008;

		public const int H5SDK_MSG_HISTICK_SNAPSHOT_DATETIME = 6009;

		public const int H5SDK_MSG_TICK_SNAPSHOT_DIRECTION = 6010;

		public const int H5SDK_MSG_HISTICK_SNAPSHOT_TRADE = 6011;

		public const int H5SDK_MSG_OCALLTICK_TRADEDAY = 6012;

		public const int H5SDK_MSG_SETTLE_CANDLE_BY_RANGE = 6013;

		public const int H5SDK_MSG_SETTLE_CANDLE_BY_OFFSET = 6014;

		public const int H5SDK_MAINTAIN_RETURN = 7001;

		public const int H5SDK_MSG_BLOCK_SORT = 8001;

		public const int H5SDK_MSG_STOCK_BLOCKS = 8002;

		public const int H5SDK_MSG_FUNDFLOW_SNAPSHOT = 9001;

		public const int H5SDK_MSG_SNAPSHOT_INDEX_CODESELECT = 9002;

		public const int H5SDK_MSG_SNAPSHOT_SHAPE_CODESELECT = 9003;

		public const int H5SDK_MSG_SNAPSHOT_INDEXRESONANCE_CODESELECT = 9004;

		public const int H5SDK_MSG_QUERY_MA_INFLEXION = 9005;

		public const int H5SDK_MSG_MAX_WIN_RATE = 9006;

		public const int H5SDK_MSG_MA_INFLEXION_TRADE_LIST = 9007;

		public const int H5SDK_MSG_PLATE_FUNDFLOW_RANK_SNAPSHOT = 9008;

		/// <summary>
		/// From here message ids take five digits. Any field that stores a message id must
		/// therefore hold at least 10009.
		/// </summary>
		public const int H5SDK_MSG_FUNDFLOW_MIN_LIST = 10001;

		public const int H5SDK_MSG_FUNDFLOW_MIN_STOCK = 10002;

		public const int H5SDK_MSG_FUNDFLOW_MIN_DDE = 10003;

		public const int H5SDK_MSG_FUNDFLOW_DAY_LIST = 10004;

		public const int H5SDK_MSG_FUNDFLOW_DAY_STOCK = 10005;

		public const int H5SDK_MSG_FUNDFLOW_DAY_DDE = 10006;

		public const int H5SDK_MSG_INDEX_HIS_BACKTEST = 10007;

		public const int H5SDK_MSG_INDEXRESONANCE_HIS_BACKTEST = 10008;

		public const int H5SDK_MSG_KLINESHAPE_HIS_CODESELECT = 10009;

		/// <summary>
		/// Tag numbers start here. Small tags below 200 are mixed with five-digit ones, and several
		/// equal message ids or enumeration values declared elsewhere in this class.
		/// </summary>
		public const int H5PROTO_TAG_BUSINESS_ID = 1;

		/// <summary>
		/// Listed after the business-id tag and named to match it. Its value 3 is also the tag
		/// number of PACKET_TYPE on the next line, so the two cannot be told apart by value alone.
		/// </summary>
		public const int BIZ_H5PROTO = 3;

		public const int H5PROTO_TAG_PACKET_TYPE = 3;

		/// <summary>
		/// REQUEST, ANSWER and PUSH are 0, 1 and 4. A test written as a numeric range such as "at
		/// most 4" would also admit 2 and 3, which have no name in this class.
		/// </summary>
		public const int REQUEST = 0;

		public const int ANSWER = 1;

		public const int PUSH = 4;

		public const int H5PROTO_TAG_FUNCTION_ID = 5;

		public const int H5PROTO_TAG_USER_KEY = 7;

		public const int H5PROTO_TAG_SESSION_ID = 8;

		/// <summary>
		/// This header error pair (19 and 20) is separate from H5SDK_TAG_ERROR_NO and
		/// H5SDK_TAG_ERROR_INFO (20016 and 20017). Code that reads only one pair does not see
		/// values carried under the other.
		/// </summary>
		public const int H5PROTO_TAG_ERROR_NO = 19;

		public const int H5PROTO_TAG_ERROR_INFO = 20;

		public const int H5PROTO_TAG_SEND_INFO_ARRAY = 100;

		public const int H5PROTO_TAG_TIME_STAMP_ARRAY = 52;

		public const int H5PROTO_TAG_BATCH_NO = 21;

		public const int H5PROTO_TAG_SYNC_NO = 22;

		public const int H5PROTO_TAG_SERIAL_INFO = 23;

		/// <summary>
		/// SDK-level tags mostly run upward from 20001. Low numbers such as 96, 108 and 230 are
		/// interleaved with them in declaration order.
		/// </summary>
		public const int H5SDK_TAG_USER_NAME = 20001;

		public const int H5SDK_TAG_PASSWORD = 20002;

		public const int H5SDK_TAG_DYNMIC_PASSWORD = 20003;

		public const int H5SDK_TAG_ORGINAL_DATA = 96;

		public const int H5SDK_TAG_HEARTBEAT_INTERVAL = 108;

		public const int H5SDK_TAG_SDK_VERSION = 20005;

		public const int H5SDK_TAG_OS_VERSION = 20006;

		public const int H5SDK_TAG_SERVER_NAME = 20007;

		public const int H5SDK_TAG_SERVER_TIME = 20008;

		public const int H5SDK_TAG_CURR_ONLINE_COUNT = 20009;

		public const int H5SDK_TAG_MAX_ONLINE_COUNT = 20010;

		public const int H5SDK_TAG_HQ_FILE_TYPE = 20011;

		/// <summary>
		/// These file-type values are declared as uint and run without gaps from 0 to 10. They
		/// follow HQ_FILE_TYPE in the listing.
		/// </summary>
		public const uint H5SDK_ENUM_FT_COMMON_FILE = 0u;

		public const uint H5SDK_ENUM_FT_FINDATA_FILE = 1u;

		public const uint H5SDK_ENUM_FT_EXRIGHT_FILE = 2u;

		public const uint H5SDK_ENUM_FT_INFO_CONFIG_FILE = 3u;

		public const uint H5SDK_ENUM_FT_WELCOME_FILE = 4u;

		public const uint H5SDK_ENUM_FT_DYNAMIC_NEWS_FILE = 5u;

		public const uint H5SDK_ENUM_FT_SYS_BLOCK_FILE = 6u;

		public const uint H5SDK_ENUM_FT_USR_BLOCK_FILE = 7u;

		public const uint H5SDK_ENUM_FT_BLOCK_CODE_FILE = 8u;

		public const uint H5SDK_ENUM_FT_MARKET_MONITOR_CONFIG_FILE = 9u;

		public const uint H5SDK_ENUM_FT_CALL_AUCTION_TIME_FILE = 10u;

		/// <summary>
		/// Sits at 16001, outside the 20xxx run that surrounds it.
		/// </summary>
		public const int H5SDK_TAG_HQ_FILE_NAME = 16001;

		public const int H5SDK_TAG_FILE_OFFSET = 20012;

		public const int H5SDK_TAG_FILE_LENGTH = 20013;

		public const int H5SDK_TAG_BUSINESS_TIME = 20014;

		public const int H5SDK_TAG_CRC = 20015;

		public const int H5SDK_TAG_ERROR_NO = 20016;

		public const int H5SDK_TAG_ERROR_INFO = 20017;

		public const int H5SDK_TAG_FINANCE_MIC = 20018;

		public const int H5SDK_TAG_FINANCE_NAME = 20019;

		public const int H5SDK_TAG_MARKET_DATE = 230;

		public const int H5SDK_TAG_INIT_DATE = 75;

		public const int H5SDK_TAG_TIMEZONE = 20020;

		public const int H5SDK_TAG_DST_FLAG = 20021;

		public const int H5SDK_TAG_TYPE_GRP = 20022;

		public const int H5SDK_TAG_SORT_TYPE_GRP = 20071;

		public const int H5SDK_TAG_HQ_TYPE_CODE = 167;

		public const int H5SDK_TAG_HQ_TYPE_NAME = 20023;

		public const int H5SDK_TAG_PRICE_SCALE = 20024;

		public const int H5SDK_TAG_TRADE_SECTION_GRP = 20025;

		public const int H5SDK_TAG_OPEN_TIME = 20026;

		public const int H5SDK_TAG_CLOSE_TIME = 20027;

		public const int H5SDK_TAG_PRECLOSE_PX = 140;

		public const int H5SDK_TAG_UP_PRICE = 20028;

		public const int H5SDK_TAG_DOWN_PRICE = 20029;

		public const int H5SDK_TAG_HQ_LEVEL = 61;

		/// <summary>
		/// The two levels are byte constants 1 and 2, with no named 0. A zeroed byte field
		/// therefore matches neither level.
		/// </summary>
		public const byte H5SDK_ENUM_LEVEL_1 = 1;

		public const byte H5SDK_ENUM_LEVEL_2 = 2;

		public const int H5SDK_TAG_PROD_GRP = 20030;

		public const int H5SDK_TAG_SORT_PROD_GRP = 20070;

		public const int H5SDK_TAG_PROD_CODE = 48;

		public const int H5SDK_TAG_INDUSTRY_CODE = 20031;

		public const int H5SDK_TAG_MONEY_TYPE = 20032;

		/// <summary>
		/// Several price and volume tags use values in the 10xxx range, such as 10178, 10135 and
		/// 10018. These lie inside the message-id range 10001 to 10009 numerically, but they are a
		/// different kind of number.
		/// </summary>
		public const int H5SDK_TAG_DATA_TIMESTAMP = 10178;

		public const int H5SDK_TAG_TRADE_STATUS = 10135;

		public const int H5SDK_TAG_OPEN_PX = 10018;

		public const int H5SDK_TAG_LAST_PX = 31;

		public const int H5SDK_TAG_HIGH_PX = 332;

		public const int H5SDK_TAG_LOW_PX = 333;

		public const int H5SDK_TAG_CLOSE_PX = 10204;

		public const int H5SDK_TAG_AVG_PX = 49;

		public const int H5SDK_TAG_WAVG_PX = 50;

		public const int H5SDK_TAG_BUSINESS_COUNT = 8503;

		public const int H5SDK_TAG_BUSINESS_AMOUNT = 387;

		public const int H5SDK_TAG_BUSINESS_BALANCE = 8504;

		public const int H5SDK_TAG_CURRENT_AMOUNT = 30;

		public const int H5SDK_TAG_BUSINESS_AMOUNT_IN = 20033;

		public const int H5SDK_TAG_BUSINESS_AMOUNT_OUT = 20034;

		public const int H5SDK_TAG_TOTAL_BUY_AMOUNT = 10043;

		public const int H5SDK_TAG_TOTAL_SELL_AMOUNT = 10044;

		public const int H5SDK_TAG_WAVG_BID_PX = 10039;

		public const int H5SDK_TAG_WAVG_OFFER_PX = 10040;

		public const int H5SDK_TAG_BID_GRP = 10068;

		public const int H5SDK_TAG_OFFER_GRP = 10069;

		public const int H5SDK_TAG_HQ_PRICE = 44;

		public const int H5SDK_TAG_TOTAL_ENTRUST_AMOUNT = 39;

		public const int H5SDK_TAG_ENTRUST_GRP = 73;

		public const int H5SDK_TAG_ENTRUST_PX = 20067;

		public const int H5SDK_TAG_ENTRUST_AMOUNT = 38;

		public const int H5SDK_TAG_WEEK52_LOW_PX = 20035;

		public const int H5SDK_TAG_WEEK52_HIGH_PX = 20036;

		public const int H5SDK_TAG_PX_CHANGE = 20037;

		public const int H5SDK_TAG_PX_CHANGE_RATE = 20038;

		public const int H5SDK_TAG_POPC_PX = 20039;

		public const int H5SDK_TAG_SESSION_VOLUMUE = 20040;

		public const int H5SDK_TAG_DATE = 20041;

		public const int H5SDK_TAG_DATE_OFFSET = 20042;

		public const int H5SDK_TAG_TREND_GRP = 20043;

		public const int H5SDK_TAG_CANDLE_PEROID = 20044;

		/// <summary>
		/// Period codes are uint values 1 to 9 in rising duration, with 10SEC appended as 10 after
		/// YEAR. Comparing codes numerically does not compare lengths: 10SEC (10) is greater than
		/// YEAR (9) though it is far shorter.
		/// </summary>
		public const uint H5SDK_ENUM_PEROID_1MIN = 1u;

		public const uint H5SDK_ENUM_PEROID_5MIN = 2u;

		public const uint H5SDK_ENUM_PEROID_15MIN = 3u;

		public const uint H5SDK_ENUM_PEROID_30MIN = 4u;

		public const uint H5SDK_ENUM_PEROID_60MIN = 5u;

		public const uint H5SDK_ENUM_PEROID_DAY = 6u;

		public const uint H5SDK_ENUM_PEROID_WEEK = 7u;

		public const uint H5SDK_ENUM_PEROID_MONTH = 8u;

		public const uint H5SDK_ENUM_PEROID_YEAR = 9u;

		public const uint H5SDK_ENUM_PEROID_10SEC = 10u;

		public const int H5SDK_TAG_SETTLE_CANDLE_PEROID = 20045;

		/// <summary>
		/// The settlement-day period, 106, belongs to a separate tag, SETTLE_CANDLE_PEROID, rather
		/// than to CANDLE_PEROID. It does not continue the 1 to 10 sequence.
		/// </summary>
		public const uint H5SDK_ENUM_PEROID_SETTLEMENT_DAY = 106u;

		public const int H5SDK_TAG_DIRECTION = 20046;

		/// <summary>
		/// Direction values are byte 1 and 2 with no named 0. Compare the candle mode values
		/// further down, where 0 is named and 1 and 2 reuse the same numbers under different names.
		/// </summary>
		public const byte H5SDK_ENUM_FORWARD = 1;

		public const byte H5SDK_ENUM_BACKWARD = 2;

		public const int H5SDK_TAG_DATA_COUNT = 20047;

		public const int H5SDK_TAG_START_DATE = 20048;

		public const int H5SDK_TAG_END_DATE = 20049;

		public const int H5SDK_TAG_CANDLE_GRP = 20050;

		public const int H5SDK_TAG_HQ_TOKEN = 20051;

		public const int H5SDK_TAG_FINANCE_GRP = 20052;

		public const int H5SDK_TAG_QUIT_REASON = 20053;

		public const int H5SDK_TAG_BATCH_GRP = 20055;

		public const int H5SDK_TAG_SUB_PACKET = 20056;

		public const int H5SDK_TAG_FIELD_GRP = 20057;

		public const int H5SDK_TAG_FIELD_NAME = 20058;

		public const int H5SDK_TAG_PROD_NAME = 55;

		public const int H5SDK_TAG_ENTRUST_COUNT = 10067;

		public const int H5SDK_TAG_TRADE_MINS = 20059;

		public const int H5SDK_TAG_TRADE_SECTION = 20060;

		public const int H5SDK_TAG_CANDLE_MODE = 20061;

		/// <summary>
		/// Original mode is 0, so a byte left at its default value already selects it. Forward is 1
		/// and backward is 2.
		/// </summary>
		public const byte H5SDK_ENUM_CANDLE_ORIGINAL = 0;

		public const byte H5SDK_ENUM_CANDLE_FORWARD = 1;

		public const byte H5SDK_ENUM_CANDLE_BACKWARD = 2;

		public const int H5SDK_TAG_MAX_VALUE = 20062;

		public const int H5SDK_TAG_TOTAL_SHARES = 20063;

		public const int H5SDK_TAG_PE_RATE = 20064;

		public const int H5SDK_FINANCE_MIC_GRP = 30065;

		public const int H5SDK_TAG_SUB_TYPE = 13;

		/// <summary>
		/// The subscription action values are uint. 0 is SUB_OVER, so a default uint selects it
		/// rather than SUB or UNSUB.
		/// </summary>
		public const uint HSUB_ENUM_SUB_OVER = 0u;

		public const uint HSUB_ENUM_SUB = 1u;

		public const uint HSUB_ENUM_UNSUB = 2u;

		public const int H5SDK_TAG_START_POS = 50002;

		public const int H5SDK_TAG_SORT_FIELD_NAME = 20066;

		public const int H5SDK_TAG_VOL_RATIO = 34;

		public const int H5SDK_TAG_DAY5_VOL = 35;

		public const int H5SDK_TAG_AMPLITUDE = 46;

		public const int H5SDK_TAG_AMOUNT = 95;

		public const int H5SDK_TAG_TURNOVER_RATIO = 97;

		public const int H5SDK_TAG_ENTRUST_RATE = 99;

		public const int H5SDK_TAG_ENTRUST_DIFF = 101;

		public const int H5SDK_TAG_SORT_TYPE = 102;

		/// <summary>
		/// Sort order here is sbyte, with 0 for ascending and 1 for descending.
		/// FUNDFLOW_SORT_TYPE's values further down are the reverse (0 descending, 1 ascending), so
		/// use the constants named for the field being filled.
		/// </summary>
		public const sbyte HSUB_ENUM_SORT_ASC = 0;

		public const sbyte HSUB_ENUM_SORT_DESC = 1;

		public const int H5SDK_TAG_MIC_ABBR = 103;

		public const int H5SDK_TAG_START_MIN = 104;

		public const int H5SDK_TAG_END_MIN = 105;

		public const int H5SDK_TAG_TICK_GRP = 106;

		public const int H5SDK_TAG_BUSINESS_NO = 107;

		public const int HSSDK_TAG_BUSINESS_DIRECTION = 109;

		public const int HSSDK_TAG_SHARES_PER_HAND = 72;

		public const int HSSDK_TAG_PX_PRECISION = 71;

		public const int HSSDK_TAG_CIRCULATION_AMOUNT = 110;

		public const int HSSDK_TAG_MARKET_VALUE = 91;

		public const int HSSDK_TAG_CIRCULATION_VALUE = 111;

		public const int HSSDK_TAG_EPS = 112;

		public const int HSSDK_TAG_BPS = 94;

		public const int HSSDK_TAG_DYN_PB_RATE = 45;

		public const int HSSDK_TAG_FIN_QUARTER = 113;

		public const int HSSDK_TAG_FIN_END_DATE = 114;

		public const int HSSDK_TAG_ALL_DATA_FLAG = 115;

		public const int HSSDK_TAG_RISE_COUNT = 124;

		public const int HSSDK_TAG_FALL_COUNT = 125;

		public const int HSSDK_TAG_MEMBER_COUNT = 126;

		/// <summary>
		/// These tag numbers, 1009 and 1010, are equal to the message ids PUSH_USER_AUTH and
		/// PUSH_USER_REQ. This is harmless only because each is written into a different kind of
		/// slot.
		/// </summary>
		public const int H5SDK_TAG_RISE_FIRST_GRP = 1009;

		public const int H5SDK_TAG_FALL_FIRST_GRP = 1010;

		public const int H5SDK_TAG_TIMEZONE_CODE = 128;

		public const int H5SDK_TAG_MIN_TIME = 10014;

		public const int H5SDK_TAG_SORT_FIELD_ID = 20068;

		public const int H5SDK_TAG_FIELD_ID = 20069;

		public const int HSSDK_TAG_PREV_AMOUNT = 122;

		public const int HSSDK_TAG_AMOUNT_DELTA = 123;

		/// <summary>
		/// Several HSSDK_ tags use numbers below 130, such as 29, 28 and 27. They interleave with
		/// H5SDK_ tags of similar size; the HSSDK prefix does not mark a separate number range.
		/// </summary>
		public const int HSSDK_TAG_IOPV = 29;

		public const int HSSDK_TAG_DEBT_FUND_VALUE = 90;

		public const int HSSDK_TAG_PREV_SETTLEMENT = 28;

		public const int HSSDK_TAG_SETTLEMENT = 27;

		public const int H5SDK_TAG_SUB_KIND = 676;

		public const int H5SDK_TAG_MAINTAIN_RETURN_VALUE = 767;

		public const int H5SDK_TAG_APP_NAME = 20072;

		public const int H5SDK_TAG_PHONE_NUMBER = 20073;

		public const int H5SDK_TAG_MAC_ADDRESS = 20074;

		public const int H5SDK_TAG_BLOCK_CHILDREN_FLAG = 20075;

		public const int H5SDK_TAG_SPECIAL_MARKER = 20100;

		public const int H5SDK_TAG_UNDERLYING = 20101;

		public const int H5SDK_TAG_EXERCISE_DATE = 20102;

		public const int H5SDK_TAG_EXERCISE_PRICE = 20103;

		public const int H5SDK_TAG_CONTRACT_UNIT = 20104;

		public const int H5SDK_TAG_CONTRACT_CODE = 20105;

		public const int H5SDK_TAG_EXERCISE_TYPE = 20106;

		public const int H5SDK_TAG_CALL_PUT = 20107;

		public const int H5SDK_TAG_START_TRADE_DATE = 20108;

		public const int H5SDK_TAG_END_TRADE_DATE = 20109;

		public const int H5SDK_TAG_EXPIRE_DATE = 20110;

		public const int H5SDK_TAG_SECURITY_STATUS_FLAG = 20111;

		public const int H5SDK_TAG_TICK_SIZE = 20112;

		public const int H5SDK_TAG_TRADING_PHASE_CODE = 20113;

		public const int H5SDK_TAG_AUCTION_PRICE = 20114;

		public const int H5SDK_TAG_MATCHED_QTY = 20115;

		public const int H5SDK_TAG_MIN5_CHGPCT = 47;

		public const int H5SDK_TAG_OPEN_MIN = 74;

		public const int H5SDK_TAG_CLOSE_MIN = 76;

		public const int H5SDK_TAG_UNDERLYING_TYPE = 20116;

		public const uint H5SDK_ENUM_UNDERLYING_A = 0u;

		public const uint H5SDK_ENUM_UNDERLYING_B = 1u;

		public const uint H5SDK_ENUM_UNDERLYING_H = 2u;

		public const uint H5SDK_ENUM_UNDERLYING_F = 3u;

		public const int H5SDK_TAG_UNDERLYING_GRP = 20117;

		public const int H5SDK_TAG_EXER_GREP = 20118;

		/// <summary>
		/// Tags 51 to 54 continue upward from WAVG_PX (50), and PROD_NAME is 55. Pick the next free
		/// number by checking values across the whole class, not by following declaration order.
		/// </summary>
		public const int H5SDK_TAG_ALLOTTED_PS = 51;

		public const int H5SDK_TAG_RATIONED_PS = 52;

		public const int H5SDK_TAG_RATIONED_PX = 53;

		public const int H5SDK_TAG_BONUS_PS = 54;

		public const int H5SDK_TAG_CHI_SPELLING = 20119;

		public const int H5SDK_TAG_ISSUE_DATE = 20120;

		public const int H5SDK_TAG_IPO_PRICE = 20121;

		public const int H5SDK_TAG_CHI_SPELLING_GRP = 20122;

		public const int H5SDK_TAG_USER_INFO = 20123;

		public const int H5SDK_TAG_APP_KEY = 20124;

		public const int H5SDK_TAG_GAMMA_INDEX = 20130;

		public const int H5SDK_TAG_DELTA_INDEX = 20131;

		public const int H5SDK_TAG_REAL_LEVERAGE = 20132;

		public const int H5SDK_TAG_OPTION_PRICE = 20133;

		public const int H5SDK_TAG_TRANSCATION_GRP = 20134;

		public const int H5SDK_TAG_TRANS_KIND = 20135;

		public const int H5SDK_TAG_AUTH_STRING = 1095;

		public const int H5SDK_TAG_MARKET_MIN = 20136;

		public const int H5SDK_TAG_F10_INDEX_GRP = 20137;

		public const int H5SDK_TAG_F10_GROUP = 20138;

		public const int H5SDK_TAG_F10_MARKET = 20139;

		public const int H5SDK_TAG_BID_PRICE1 = 20140;

		public const int H5SDK_TAG_OFFER_PRICE1 = 20141;

		public const int H5SDK_TAG_BID_QTY1 = 20142;

		public const int H5SDK_TAG_OFFER_QTY1 = 20143;

		public const int H5SDK_TAG_F10_TILTLE = 20144;

		public const int H5SDK_TAG_F10_FILEPK = 20145;

		public const int H5SDK_TAG_TIME = 20146;

		public const int H5SDK_TAG_F10_FILEPK_GRP = 20147;

		public const int H5SDK_TAG_F10_TXT_GRP = 20148;

		public const int H5SDK_TAG_F10_TYPE = 20149;

		/// <summary>
		/// F10 type values are uint 1 to 3, with no named 0.
		/// </summary>
		public const uint H5SDK_ENUM_TYPE_F10 = 1u;

		public const uint H5SDK_ENUM_TYPE_RID = 2u;

		public const uint H5SDK_ENUM_TYPE_HID = 3u;

		public const int H5SDK_TAG_BUSINESS_BALANCE_SCALE = 20150;

		public const int H5SDK_TAG_RECORD_STATUS = 20151;

		/// <summary>
		/// The valid value (1) is declared under an H6SDK_ prefix, while the invalid value (0) uses
		/// H5SDK_. A search by prefix finds only one of the pair.
		/// </summary>
		public const int H5SDK_ENUM_RECORD_STATUS_INVALID = 0;

		public const int H6SDK_ENUM_RECORD_STATUS_VALID = 1;

		public const int H5SDK_TAG_NEEQ_MAKER_COUNT = 20152;

		public const int H5SDK_TAG_SPREAD_LEVEL = 20153;

		public const int H5SDK_TAG_FINANCE_UNITNAME = 20154;

		public const int H5SDK_CODE_PROPERTY_MODEL = 20155;

		public const int H5SDK_TAG_RELATIVECODE = 20156;

		/// <summary>
		/// SYMBOL_DETAIL (20177) is declared among tags numbered 20156 to 20176, so the listing
		/// here is not in value order.
		/// </summary>
		public const int H5SDK_TAG_SYMBOL_DETAIL = 20177;

		public const int H5SDK_TAG_ENABLE = 20159;

		public const int H5SDK_TAG_CAN_TRADE = 20160;

		public const int H5SDK_TAG_MIN_MOVE = 20174;

		public const int H5SDK_TAG_BIG_POINT_VALUE = 20175;

		public const int H5SDK_TAG_BID_ASK_DEPTH = 20176;

		public const int H5SDK_TAG_MAX_MARKET_ORDER_VOLUME = 20161;

		public const int H5SDK_TAG_LIMIT_MARKET_ORDER_VOLUME = 20162;

		public const int H5SDK_TAG_MAX_LIMIT_SHARES = 20163;

		public const int H5SDK_TAG_MARGIN_RATE = 20164;

		public const int H5SDK_TAG_MARGIN_MODEL = 20165;

		public const int H5SDK_TAG_CODE_TYPE = 20166;

		public const int H5SDK_TAG_CONTRACT_YEAR = 20167;

		public const int H5SDK_TAG_CONTRACT_MONTH = 20168;

		public const int H5SDK_TAG_IS_SERIES = 20169;

		public const int H5SDK_TAG_OP_TYPE = 20170;

		public const int H5SDK_TAG_OP_STYLE = 20171;

		public const int H5SDK_TAG_BROKER_CODE = 20172;

		public const int H5SDK_TAG_PRICE_SCALE_UNIT = 20173;

		public const int H5SDK_TAG_TOTAL_OFFERQTY = 20179;

		public const int H5SDK_TAG_TOTAL_BIDQTY = 20180;

		public const int H5SDK_TAG_TOTAL_OFFER_TURNOVER = 20181;

		public const int H5SDK_TAG_TOTAL_BID_TURNOVER = 20182;

		/// <summary>
		/// Tag numbers jump from 20182 to 20286 and later go back to 20190 (ACCUMULATE_TURNOVER)
		/// and 20228. Check for collisions by value before adding a tag.
		/// </summary>
		public const int H5SDK_TAG_START_DATE_TIME = 20286;

		public const int H5SDK_TAG_END_DATE_TIME = 20287;

		public const int H5SDK_TAG_MIN_MOVE_SCALE = 20288;

		public const int H5SDK_TAG_HK_STATUS = 20289;

		/// <summary>
		/// HK status values are int: 0 normal, 1 VCM, 2 CAS. The same 0 to 2 values are reused by
		/// other enumerations, such as subscription action and candle mode.
		/// </summary>
		public const int H5SDK_ENUM_HK_NORMAL_STATUS = 0;

		public const int H5SDK_ENUM_HK_VCM_STATUS = 1;

		public const int H5SDK_ENUM_HK_CAS_STATUS = 2;

		public const int H5SDK_TAG_ORD_IMB_DIRECTION = 20290;

		public const int H5SDK_TAG_REFERENCE_PX = 20291;

		public const int H5SDK_TAG_START_TIME = 20292;

		public const int H5SDK_TAG_END_TIME = 20293;

		public const int H5SDK_TAG_ACCUMULATE_TURNOVER = 20190;

		public const int H5SDK_TAG_EXER_FORWARD_A = 20294;

		public const int H5SDK_TAG_EXER_FORWARD_B = 20295;

		public const int H5SDK_TAG_EXER_BACKWARD_A = 20296;

		public const int H5SDK_TAG_EXER_BACKWARD_B = 20297;

		public const int H5SDK_TAG_BUSINESS_AMOUNT_DIFF = 20298;

		public const int H5SDK_TAG_BUSINESS_BALANCE_DIFF = 20299;

		public const int H5SDK_TAG_BUSINESS_COUNT_DIFF = 20300;

		/// <summary>
		/// Fund-flow and code-selection tags occupy a 55xxx run starting at 55000. This run is
		/// above every other tag value except START_POS (50002).
		/// </summary>
		public const int H5SDK_TAG_FUNDFLOW_DDX = 55000;

		public const int H5SDK_TAG_FUNDFLOW_DDY = 55001;

		public const int H5SDK_TAG_FUNDFLOW_DDZ = 55002;

		public const int H5SDK_TAG_RISEDAYS_PAST10_DDX = 55003;

		public const int H5SDK_TAG_RISEDAYS_CONTINUES = 55004;

		public const int H5SDK_TAG_FUNDFLOW_INDEX_EXT_GRP = 55005;

		public const int H5SDK_TAG_FUNDFLOW_INDEX_TYPE = 55006;

		/// <summary>
		/// Fund-flow index types are uint 0 and 1, a different width from the byte code-selection
		/// values that follow.
		/// </summary>
		public const uint H5SDK_ENUM_FUNDFLOW_FIVE_TYPE = 0u;

		public const uint H5SDK_ENUM_FUNDFLOW_TEN_TYPE = 1u;

		public const int H5SDK_TAG_CLASSIFY_ORDER_BID_GRP = 55007;

		public const int H5SDK_TAG_CLASSIFY_ORDER_OFFER_GRP = 55008;

		public const int H5SDK_TAG_CLASSIFY_TRANS_BID_GRP = 55009;

		public const int H5SDK_TAG_CLASSIFY_TRANS_OFFER_GRP = 55010;

		public const int H5SDK_TAG_SELECTCODE_TYPE = 55011;

		public const byte H5SDK_ENUM_SELECTCODE_INDEX_TYPE = 0;

		public const byte H5SDK_ENUM_SELECTCODE_INDEX_RESONNACE_TYPE = 1;

		public const byte H5SDK_ENUM_SELECTCODE_SHAPE_TYPE = 2;

		public const int H5SDK_TAG_SELECTCODE_PARAM_TYPE = 55012;

		public const byte H5SDK_ENUM_SELECTCODE_PARAM_DEF = 0;

		public const byte H5SDK_ENUM_SELECTCODE_PARAM_OPT = 1;

		public const int H5SDK_TAG_RETURN_CODE_COUNT = 55013;

		public const int H5SDK_TAG_ORDER_BY_FIELD = 55014;

		public const int H5SDK_TAG_INDEX_LIST_GRP = 55015;

		public const int H5SDK_TAG_INDEX_TYPE = 55016;

		/// <summary>
		/// The five indicator types are byte 0 to 4, listed in value order.
		/// </summary>
		public const byte H5SDK_ENUM_INDEX_MACD_TYPE = 0;

		public const byte H5SDK_ENUM_INDEX_KDJ_TYPE = 1;

		public const byte H5SDK_ENUM_INDEX_RSI_TYPE = 2;

		public const byte H5SDK_ENUM_INDEX_MA_TYPE = 3;

		public const byte H5SDK_ENUM_INDEX_BOLL_TYPE = 4;

		public const int H5SDK_TAG_SELECTCODE_RESULT_GRP = 55017;

		public const int H5SDK_TAG_TRADE_COUNT = 55018;

		public const int H5SDK_TAG_WIN_COUNT = 55019;

		public const int H5SDK_TAG_WIN_RATE = 55020;

		public const int H5SDK_TAG_EXP_REVENUE = 55021;

		public const int H5SDK_TAG_TRADE_OPERATOR = 55022;

		/// <summary>
		/// Trade-operator values are int 0 to 4, unlike the byte-typed enumerations around them.
		/// </summary>
		public const int H5SDK_ENUM_BUY_OPERATOR = 0;

		public const int H5SDK_ENUM_SELL_OPERATOR = 1;

		public const int H5SDK_ENUM_CASH_OPERATOR = 2;

		public const int H5SDK_ENUM_STOCK_OPERATOR = 3;

		public const int H5SDK_ENUM_NOBS_OPERATOR = 4;

		public const int H5SDK_TAG_INDEXRESONANCE_SCORE = 55023;

		public const int H5SDK_TAG_BACKTEST_YEARS = 55024;

		/// <summary>
		/// Backtest year values are int 0 to 2. Like most enumerations here they start at 0, so a
		/// default int already selects the first.
		/// </summary>
		public const int H5SDK_ENUM_BACKTEST_SHORT_YEARS = 0;

		public const int H5SDK_ENUM_BACKTEST_MID_YEARS = 1;

		public const int H5SDK_ENUM_BACKTEST_LONG_YEARS = 2;

		public const int H5SDK_TAG_BACKTEST_DATE = 55025;

		public const int H5SDK_TAG_BACKTEST_TIME = 55026;

		public const int H5SDK_TAG_TOTAL_REVENUE = 55027;

		public const int H5SDK_TAG_YEARLY_REVENUE = 55028;

		public const int H5SDK_TAG_BENCHMARK_REVENUE = 55029;

		public const int H5SDK_TAG_SORTINO = 55030;

		public const int H5SDK_TAG_INFO_RATIO = 55031;

		public const int H5SDK_TAG_ALGO_VOLATILITY = 55032;

		public const int H5SDK_TAG_BENCHMARK_VOLATILITY = 55033;

		public const int H5SDK_TAG_TURNOVER_RATE = 55034;

		public const int H5SDK_TAG_MAX_DRAWDOWN = 55035;

		public const int H5SDK_TAG_SHAPE_LIST = 55036;

		public const int H5SDK_TAG_SHAPE_TYPE = 55037;

		/// <summary>
		/// The shape values are byte 0 to 11, twelve in all, listed without gaps.
		/// </summary>
		public const byte H5SDK_ENUM_SHAPE_SJZX = 0;

		public const byte H5SDK_ENUM_SHAPE_SDX = 1;

		public const byte H5SDK_ENUM_SHAPE_HHZX = 2;

		public const byte H5SDK_ENUM_SHAPE_MBX = 3;

		public const byte H5SDK_ENUM_SHAPE_WYGD = 4;

		public const byte H5SDK_ENUM_SHAPE_TMXT = 5;

		public const byte H5SDK_ENUM_SHAPE_SZWY = 6;

		public const byte H5SDK_ENUM_SHAPE_CTX = 7;

		public const byte H5SDK_ENUM_SHAPE_ZCZX = 8;

		public const byte H5SDK_ENUM_SHAPE_SGCX = 9;

		public const byte H5SDK_ENUM_SHAPE_CTXT = 10;

		public const byte H5SDK_ENUM_SHAPE_HSB = 11;

		public const int H5SDK_TAG_5DAY_WIN_COUNT = 55038;

		public const int H5SDK_TAG_5DAY_EXP_REVENUE = 55039;

		public const int H5SDK_TAG_10DAY_WIN_COUNT = 55040;

		public const int H5SDK_TAG_10DAY_EXP_REVENUE = 55041;

		public const int H5SDK_TAG_DATE_GRP = 55042;

		/// <summary>
		/// Named with MSG_ but valued 55043 inside the tag run. The numeric range shows which kind
		/// of number it is, and the prefix does not. The same holds for DAY_REVENUE_GRP at 55046.
		/// </summary>
		public const int H5SDK_MSG_MA_INFLEXTION_GRP = 55043;

		public const int H5SDK_TAG_SELECTCODE_TIME = 55044;

		public const int H5SDK_TAG_INDEX_VALUE = 55045;

		public const int H5SDK_MSG_DAY_REVENUE_GRP = 55046;

		public const int H5SDK_TAG_DAY_PROFIT_LOSS = 55047;

		public const int H5SDK_TAG_SELECTCODE_PARAM_TYPE_GRP = 55048;

		public const int H5SDK_TAG_SELECTCODE_TYPE_GRP = 55049;

		public const int H5SDK_TAG_BS_GRP = 55050;

		public const int H5SDK_TAG_SHAPE_REVENUE_TYPE = 55051;

		public const byte H5SDK_ENUM_SHAPE_FIVE_DAY_REVENUE = 0;

		public const byte H5SDK_ENUM_SHAPE_TEN_DAY_REVENUE = 1;

		public const int H5SDK_TAG_SHAPE_NAME = 55052;

		public const int H5SDK_TAG_CONTINUOUS_DAY = 55053;

		public const int H5SDK_TAG_TRADE_OPERATOR_GRP = 55054;

		public const int H5SDK_TAG_SELECT_RETURN_DAILY = 55055;

		/// <summary>
		/// Return-daily flag values are int, 0 for no and 1 for yes.
		/// </summary>
		public const int H5SDK_ENUM_RETURN_DAILY_NO = 0;

		public const int H5SDK_ENUM_RETURN_DAILY_YES = 1;

		public const int H5SDK_TAG_FUNDFLOW_SORT_TYPE = 55056;

		public const int H5SDK_ENUM_DESCEND_ORDER = 0;

		public const int H5SDK_ENUM_ASCEND_ORDER = 1;

		public const int H5SDK_TAG_ORDER_LARGER_NET_TURNOVER = 55057;

		public const int H5SDK_TAG_CLASSIFY_ORDER_NET_TURNOVER = 55058;

		public const int H5SDK_TAG_NET_TURNOVER = 55059;

		public const int H5SDK_TAG_TRANS_LARGER_NET_TURNOVER = 55060;

		public const int H5SDK_TAG_CLASSIFY_TRANS_NET_TURNOVER = 55061;

		/// <summary>
		/// The listing ends with tags back in the 20xxx range: 20228 to 20231, then 20332 and
		/// 20334, which skip 20333.
		/// </summary>
		public const int H5SDK_TAG_RECORD_TIME = 20228;

		public const int H5SDK_TAG_OPEN_VOL = 20229;

		public const int H5SDK_TAG_CLOSE_VOL = 20230;

		public const int H5SDK_TAG_CHANGE_MAIN_FLAG = 20231;

		public const int H5SDK_TAG_STOCK_CREATE_DATE = 20332;

		public const int H5SDK_TAG_STOCK_LIST_DATE = 20334;
	}
}
