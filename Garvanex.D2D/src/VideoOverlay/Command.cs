/*
 * Builds overlay commands, each a mutable pair of an Id string and an Enabled flag; the two
 * factory methods prefill Id from the static constants, and callers may still assign any other Id
 * afterwards.
 */
namespace Garvanex.D2D.VideoOverlay
{
    /// <summary>
    /// オーバーレイコマンド
    /// </summary>
    public class Command
    {
        /// <summary>
        /// Static readonly strings, not const, so the values are read at run time rather than
        /// copied into callers.
        /// </summary>
        public static readonly string IdAddPoint = "Add";          /// ポイント追加
        public static readonly string IdRemovePoint = "Remove";   /// ポイント削除

        /// <summary>
        /// ポイント追加コマンドを取得する
        /// </summary>
        public static Command CreateAddPointCommand(bool enabled = true)
        {
            // With the default argument, CreateAddPointCommand() gives Id "Add" and Enabled true.
            return new Command { Id = IdAddPoint, Enabled = enabled };
        }

        /// <summary>
        /// ポイント削除コマンドを取得する
        /// </summary>
        public static Command CreateRemovePointCommand(bool enabled = true)
        {
            // CreateRemovePointCommand(false) gives Id "Remove" with Enabled false.
            return new Command { Id = IdRemovePoint, Enabled = enabled };
        }


        #region ===== プロパティ =====

        /// <summary>
        /// コマンドの種別ID<br/>
        /// 必要に応じて任意のIDを付けてもよし
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 有効かどうか
        /// </summary>
        public bool Enabled { get; set; }

        #endregion
    }
}
