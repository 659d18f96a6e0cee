/*
 * Base for persistable models. It gives each instance a string hash, assigned at construction and
 * generated when none is supplied. It also holds an integer version that callers step up or down,
 * and a Locker exposed through ILockable. ToString combines the runtime type with the hash.
 */
namespace President.Models {
    /// <summary>
    /// メモリ上の状態を保存できるデータのベース。hashという固有値を持つ。
    /// </summary>
    public class ModelBase : ILockable, IHasHash, IHasVersion, IHashSettable {
        // 保存形式からみた一意なハッシュ

        /// <summary>ハッシュ値</summary>
        [SerializableField("hash")][Optional]
        protected string m_hash = null;

        /// <summary>
        /// Optional, so a model deserialized without it keeps the default XorInt, whose int value
        /// is read through version.
        /// </summary>
        [Optional][SerializableField("version", "version")]
        protected XorInt m_version;

        /// <summary>クラス</summary>
        protected static Logger logger = new Logger("model");

        /// <summary>
        /// The same instance is returned publicly and through ILockable.locker, so both routes lock
        /// on one object.
        /// </summary>
        public Locker locker = new Locker();

        /// <summary>
        /// Each model built without arguments gets a freshly generated hash, so hash is non-null
        /// right after construction.
        /// </summary>
        public ModelBase() {
            // m_hashが取れることを保証する!テストケースで落ちるかも
            (this as IHashSettable).SetHash(GenerateHash());
        }

        public ModelBase(string hash) {
            // m_hashが取れることを保証する!テストケースで落ちるかも
            (this as IHashSettable).SetHash((!string.IsNullOrEmpty(hash)) ? hash : GenerateHash());
        }

        Locker ILockable.locker {
            get {
                return this.locker;
            }
        }

        /// <summary>
        /// ハッシュ値を登録します
        /// </summary>
        /// <param name="hash">ハッシュ値</param>
        void IHashSettable.SetHash(string hash) {
            // サーバーから流れてくるモデルはどのみちIHashSettableで初期化時に
            // f@(hash,ctx)で初期化されるため問題ない
            m_hash = hash;
        }

        /// <summary>
        /// ハッシュ
        /// </summary>
        public string hash {
            get {
                return m_hash;
            }
        }

        /// <summary>
        /// バージョン
        /// </summary>
        public int version {
            get {
                return m_version;
            }
        }

        /// <summary>
        /// バージョンをインクリメントさせる
        /// </summary>
        public void UpdateVersion() {
            // Forms a pair with RestoreVersion. One increment followed by one decrement returns
            // the version to its previous value.
            this.m_version = this.m_version + 1;
        }

        /// <summary>
        /// バージョンをデクリメントさせる
        /// </summary>
        public void RestoreVersion() {
            this.m_version = this.m_version - 1;
        }

        /// <summary>
        /// ハッシュの生成
        /// </summary>
        public static string GenerateHash() {
            // Delegates to the shared default generator, which is the same source the constructors
            // use.
            return HashGenerator.defaultGenerator.Generate();
        }

        /// <summary>
        /// 文字列化する
        /// </summary>
        public override string ToString() {
            // Produces the runtime type's full name, then "#", then the hash. A subclass therefore
            // prints its own type, not ModelBase.
            return string.Format("{0}#{1}", this.GetType(), this.m_hash);
        }
    }
}
