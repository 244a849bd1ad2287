/// <summary>
/// The game's fixed texts: the conversation after the tutorial (RoomManager), the tips and the
/// help of the first room visit (UIFirstTimesTutorial), and the player's lines after the endings.
/// </summary>
public static class GameConst
{
    /// <summary>
    /// Lines 1 to 4 are the navigator's, the others the player's.
    /// </summary>
    public static string[] firstTimesMessages = new string[]
    {
        "ここがわたしの部屋…。なんだか前よりにぎやかな気がする。",
        "この部屋には付喪神たちがあつまってくるんだよ。",
        "右のカウンターが0になると、新しい付喪神がやってくるよ。",
        "見つけたら6回タップしてつかまえてね！",
        "つかまえるとポイントがもらえるよ。ポイントをためてレベルを上げよう！",
        "よーし、がんばって探してみよう！",
    };

    /// <summary>
    /// One tip a touch; the first goes with the hand moving up and down.
    /// </summary>
    public static string[] firstTimesTips = new string[]
    {
        "画面を上下にスライドすると前や後ろに進めるよ",
        "左右にスライドすると向きを変えられるよ",
        "長押しするとまっすぐ進めるよ",
    };

    /// <summary>
    /// Lines 1 to 5 are the navigator's, the others the player's; at lines 3 and 4 the hand points
    /// at the counter.
    /// </summary>
    public static string[] firstTimesHelp = new string[]
    {
        "あれ？何かいる…？",
        "付喪神がかくれているみたいだね。",
        "付喪神は部屋のいろんなところにかくれているよ。",
        "ここを見ると、次の付喪神が来るまでの時間がわかるよ。",
        "付喪神がいるときは、ここにその数が出るよ。",
        "さあ、目の前の付喪神をタップしてみて！",
        "よし、やってみる！",
    };

    public static string[] Ending1Message = new string[]
    {
        "付喪神たちのおかげで、部屋がすっかりにぎやかになった。",
        "これからもみんなと一緒にこの部屋でくらしていこう。",
    };

    public static string[] Ending2Message = new string[]
    {
        "おみやげが全部そろった…！",
        "付喪神たち、本当にありがとう。",
    };
}
