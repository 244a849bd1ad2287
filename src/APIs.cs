/*
 * Collects string constants for the API layer: app identity values, protocols and hosts, content
 * types, endpoint paths, JSON keys and a local-resource prefix. The response classes read their
 * replies with some of these keys or with literals that have the same text.
 */
using UnityEngine;
using System;

public class APIs
{
	public const string DEFAULT_DOWNLOAD_STRATEGY = "1_2_3_4";

	// App parameter(not include commerce module)
	public const string APP_ID = "jp.example.game3d.adr";
	public const string APP_VERSION = "1.0.0";
	public const string APP_VERSION_EX = "150122";
	public const string CTYPE_DEVICE = "ANDROID";

	// ドメイン名
	public const string PROTOCOL_PLAIN = "http";
	/// <summary>
	/// Both protocol values are bare scheme words without "://", so any URL built from them must
	/// add the separator itself.
	/// </summary>
	public const string PROTOCOL = "https";
	public const string HOST = "api.game.example";
	public const string RESOURCE_S3 = "res.game.example";
	public const string RESOURCE_PATH = "resource";

	// Content-Type
	public const string CTYPE_JSON = "application/json";
	public const string CTYPE_ENCRYPT = "text/plain";

	// URL一覧
	public const string GET_USER_ID = "/api/user/getuserid";
	public const string SYNC_DATA = "/api/data/sync_app_data";
	public const string SERVER_SYNC = "/api/data/sync_server_data";
	public const string GET_SESSIONID = "/api/system/getsession";
	public const string VERIFY_PURCHASE = "/api/purchase/verify_purchase_ios";
	public const string ADD_TOKEN = "/api/system/addtoken";
	public const string CHECK_STARTUP = "/api/system/checkstartup";
	public const string INVITE_CODE_REQ = "/api/invitation/input_code";
	public const string NEW_PUBLISH = "/api/data/sync_resource";

	// パラメータ一覧
	public const string SEGMENT = "segment_key";
	public const string STATUS = "status";
	/// <summary>
	/// DATA and USER_ID match the keys APIResponseGetUserID reads, although that class writes the
	/// literal strings itself.
	/// </summary>
	public const string DATA = "data";
	public const string USER_ID = "user_id";
	public const string SIG = "sig";
	public const string SESSIONID = "session_id";
	public const string RECEIPT = "receipt";
	public const string CURRENT_ITEM = "current_num_item";
	public const string CURRENT_TIME = "time";
	public const string TOKEN = "token";
	public const string INVITE_CODE = "invite_code";

	// ローカルハードコード枠
	public const string LOCAL_RESOURCE_PREFIX = "STAS://";
}
