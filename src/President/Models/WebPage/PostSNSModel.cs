/*
 * Three strings filled through their SerializableField keys and exposed through getter-only
 * properties; the fields are protected, so only subclasses can change them after loading.
 */
namespace President.Models.WebPage
{
    /// <summary>
    /// ソーシャルネットへの投稿モデル
    /// </summary>
    public class PostSNSModel
	{
		 // 投稿条件
		[SerializableField("package","対象AppPcakageName")]
		protected string m_package;

		  // 投稿URL
		[SerializableField("url","対象Appフォーマットにあったurl")]
		protected string m_url;
		
		 //　駄目だった時のストアURL
		[SerializableField("storeUrl","駄目だった時のストアURL")]
		protected string m_storeUrl;
		
		public string package {get { return m_package; }}
		public string url {get { return m_url; }}
		public string storeUrl {get { return m_storeUrl; }}

    }
}
