/// <summary>
/// 時間オブジェクトインターフェイス
/// </summary>
public interface IObjectWithTime {
	/// <summary>
	/// 開始時間
	/// </summary>
	/// <returns>The date.</returns>
	long StartDate();

	/// <summary>
	/// 終了時間
	/// </summary>
	/// <returns>The date.</returns>
	long EndDate();
}
