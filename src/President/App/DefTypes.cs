/*
 * Registers every master definition table as an Entry that records its row type, its list type and
 * where its data comes from, and hands out Loader objects that fetch and parse that data. A caller
 * looks up an Entry by row type through LoadDef. It then runs the loader's Prepare coroutine (or
 * PrepareForValidate) to completion so the raw text is stored in the loader, and then calls Load
 * to turn that text into a List of the row type. Remote entries read from a server or from a local
 * cache, while resource entries read a bundled TextAsset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BestHTTP.Decompression.Zlib;
using UnityEngine;
using President.Networking;
using President.Models.Defs;

namespace President.App {
	public class DefTypes {
		/// jsonのレスポンス
		public abstract class DefResponse {
			public abstract object GetResponse();
		}

		/// jsonのレスポンス
		public class DefResponse<T> : DefResponse {
			[SerializableField("response")]
			public List<T> response;
			public override object GetResponse() {
				return response;
			}
		}

		public abstract class Entry {
			public Type type;
			public Type listType;
			protected Entry(Type listType) {
				// For List<BuildingDef> the single generic argument is BuildingDef, so listType
				// must be a constructed generic whose first argument is the row type.
				type = listType.GetGenericArguments()[0];
				this.listType = listType;
			}
			static public Entry Create<T>(string url) {
				// The url is only a path segment, which the remote loader appends to the host and
				// catalog path it builds.
				return new EntryRemote(typeof(List<T>), typeof(DefResponse<T>), url);
			}
			static public Entry CreateResources<T>(string path) {
				return new EntryResources(typeof(List<T>), path);
			}
			public abstract Loader CreateLoader();
			public abstract class Loader {
				public abstract IEnumerator Prepare();
				/// <summary>
				/// Remote loaders override this to fetch straight from the API host; every other
				/// loader falls back to the normal Prepare.
				/// </summary>
				public virtual IEnumerator PrepareForValidate() { return Prepare(); }

				/// <summary>
				/// Reads the text that the prepare coroutine stored, so it must be called only
				/// after that coroutine has finished.
				/// </summary>
				public abstract object Load();
			}
		}

		//======================================================
		// Definition 
		//======================================================
		static readonly Entry[] masters = new Entry[] {
			Entry.Create<BuildingDef>("building"),
			Entry.Create<BuildingParameterDef>("building-param"),
			Entry.Create<BuildingTypeEffectDef>("building-type-effect"),
			Entry.Create<BuildingTypeDef>("building-type"),
			Entry.Create<BuildingTypeMobDef>("building-type-mob"),
			Entry.Create<BuildingProductItemDef>("building-product-item"),
			Entry.Create<BuildingGenerateItemDef>("building-generate-item"),
			Entry.Create<BuildingPromotionDef>("building-promotion"),
			Entry.Create<BuildingDeleteItemDef>("building-delete-item"),
			Entry.Create<BuildingGroupDef>("building-group"),
			Entry.Create<ActiveSkillDef>("active-skill-master"),
			Entry.Create<PassiveSkillDef>("passive-skill-master"),
			Entry.Create<FieldDef>("field"),
			Entry.Create<AreaDef>("area"),
			Entry.Create<LevelDef>("level"),
			Entry.Create<TeamLevelDef>("team-level"),
			Entry.Create<LevelBuildingGroupDef>("level-building-group"),
			Entry.Create<ItemDef>("item"),
			Entry.Create<MissionDef>("mission"),
			Entry.Create<StoreBuildingDef>("store-building"),
			Entry.Create<StoreCategoryDef>("store-category"),
			Entry.Create<StoreCategoryGroupDef>("store-category-group"),
			Entry.Create<MobDef>("mob-master"),
			Entry.Create<PopulationLevelDef>("population-level"),
			Entry.Create<HappeningDef>("happening"),
			Entry.Create<HappeningTargetDef>("happening-target"),
			Entry.Create<HappeningParamDef>("happening-params"),
			Entry.Create<TipDef>("tip"),
			Entry.Create<SceneDef>("scene"),
			Entry.Create<ConstantsDef>("constant"),
			Entry.Create<OpenUITriggerDef>("open-ui-trigger-master"),
			Entry.Create<StaffDef>("staff"),
			Entry.Create<VisitorPassportDef>("passport"),
			Entry.Create<BuyoutRateDef>("buyout-rate"),
			Entry.Create<ThemeDef>("theme"),
			Entry.Create<RatingDef>("rating"),
			Entry.Create<ChatDef>("chat"),
			Entry.Create<FishingDef>("fishing"),
			Entry.Create<AreaFieldTypeDef>("area-tile-info"),
			Entry.Create<FieldTypeDef>("tile-property-info"),
			Entry.Create<AttackerDef>("attacker"),
			Entry.Create<AttackerLevelDef>("attacker-level"),
			Entry.Create<VipLevelDef>("vip-level"),
			Entry.Create<CompanyDef>("company"),
		};

		//======================================================
		// サーバから取得可能なマスター
		//======================================================
		public static IEnumerable<Entry> GetRemoteMasters() {
			// Keeps the entries built with Create and leaves out those made with CreateResources.
			return masters.Where(x=>x is EntryRemote);
		}

		public static IEnumerable<Entry> GetMasters() {
			return masters;
		}
	    
		public static IEnumerable<Type> GetTypes() {
			return masters.Select(x=>x.type);
		}

		public static IEnumerable<Type> GetListTypes() {
			return masters.Select(x=>x.listType);
		}

		//======================================================
		// 型からロードオブジェクトを作成する
		//======================================================
		public static Entry.Loader LoadDef(Type elementType) {
			// The dictionary indexer throws KeyNotFoundException for a type that was never
			// registered in masters, and each call returns a fresh loader, so separate loads never
			// share stored text.
			return typeToEntry[elementType].CreateLoader();
		}

		public static Dictionary<Type, Entry> typeToEntry;
		static DefTypes() {
			// Keyed by row type, so if two entries share a row type, the later one in masters
			// overwrites the earlier one.
			typeToEntry = new Dictionary<Type, Entry>();
			foreach (var x in masters) {
				typeToEntry[x.type] = x;
			}
		}

		// ============================================================
		// EntryRemote (マスタ登録処理)
		// ============================================================
		class EntryRemote : Entry {
			public string url;
			public Type responseType;
			public EntryRemote(Type listType, Type responseType, string url) : base(listType) {
				this.url = url;
				this.responseType = responseType;
			}
			static Logger logger = new Logger("def");
			public override Loader CreateLoader() {
				return new _Loader(this);
			}
			public class _Loader : Loader {
				string m_text;
				EntryRemote m_entry;
				public _Loader(EntryRemote entry) {
					m_entry = entry;
				}
				public override IEnumerator PrepareForValidate() {
					// Uses the API host with no version query and never writes the cache, so
					// validation sees whatever the server currently returns.
					string url = string.Format("http://near.{0}/ajax/defs", SingletonBehaviour<Credentials>.Instance.apiHost);
					url += "/" + m_entry.url;
					var retryController = new RetryController(3, 30);
					// Ends either through the break on a successful response or when
					// retryController reports failed; after each error, RetryAndWait is stepped
					// one frame at a time so the wait does not block the frame.
					while (!retryController.failed) {
						var www = new WWW(url);
						while (!www.isDone) {
							yield return 0;
						}
						if (string.IsNullOrEmpty(www.error)) {
							m_text = www.text;
							break;
						} else {
							var retry = retryController.RetryAndWait();
							while (retry.MoveNext()) {
								yield return 0;
							}
						}
					}
				}
				public override IEnumerator Prepare() {
					var location = AssetLocation.DefBundle("Def", m_entry.url);
					// When a newer version than the cached one is available, download it and
					// refresh the cache; otherwise read the cached file.
					if (Singleton<AssetVersionManager>.Instance.UpdateAvailable(location)) {
						var catalog = string.Format("http://{0}/ajax/defs", SingletonBehaviour<Credentials>.Instance.assetHost);
						var latest = Singleton<AssetVersionManager>.Instance.GetLatestVersion(location);
						// For the building entry with latest version 12, this appends
						// /building?v=12 to the catalog path.
						var url = catalog + string.Format("/{0}?v={1}", m_entry.url, latest);

						var retryController = new RetryController(3, 30);
						while (!retryController.failed) {
							var www = new WWW(url);
							while (!www.isDone) {
								yield return 0;
							}
							if (string.IsNullOrEmpty(www.error)) {
								m_text = www.text;
								break;
							} else {
								var retry = retryController.RetryAndWait();
								while (retry.MoveNext()) {
									yield return 0;
								}
							}
						}

						// Every attempt failed, so stop without touching the cache and leave
						// m_text null.
						if (m_text == null) {
							yield break;
						}
						bool success = false;
						var path = location.cachePath;
						var version = Singleton<AssetVersionManager>.Instance.GetLatestVersion(location);
						var downloader = SingletonBehaviour<AssetDownloader>.Instance;
						// The write runs on a pool thread while the coroutine polls success once
						// per frame, so Prepare finishes only after the file is stored. The text
						// is cached exactly as received, so Load decrypts it the same way whether
						// it came from the network or from the cache.
						ThreadPoolWrapper.QueueUserWorkItem((param) => {
							downloader.WriteToCache(path, System.Text.Encoding.UTF8.GetBytes(m_text), version);
							success = true;
						});
						while (!success) {
							yield return 0;
						}
					} else {
						bool success = false;
						var path = location.cachePath;
						// Reads the cached file off the main thread, with the same per-frame wait
						// on success as the write path.
						ThreadPoolWrapper.QueueUserWorkItem((param) => {
							m_text = System.IO.File.ReadAllText(path);
							success = true;
						});
						while (!success) {
							yield return 0;
						}
					}

					// Editor-only check that runs the same decrypt and decompress steps as Load
					// and discards the result, so a bad payload throws during Prepare instead of
					// at Load time.
					if (Application.isEditor) {
						//---------------------------------------------
						// レスポンスを復号・展開できるか確認する
						//---------------------------------------------
						var cryptBytes = Cipher.DecryptRJ128Byte(Cipher.DEFAULT_NETWORKHASH, Cipher.DEFAULT_IV_128, m_text);
						var bytes = ZlibStreamUtil.UncompressBuffer(cryptBytes);
					}
				}
				public override object Load() {
					var cryptBytes = Cipher.DecryptRJ128Byte(Cipher.DEFAULT_NETWORKHASH, Cipher.DEFAULT_IV_128, m_text);
					var bytes = ZlibStreamUtil.UncompressBuffer(cryptBytes);
					// responseType is the DefResponse<T> built by Create for this entry, so the
					// cast yields the wrapper whose list is returned.
					var response = Serializer.Deserialize(m_entry.responseType, bytes) as DefResponse;
					return response.GetResponse();
				}
			}
		}

		// ============================================================
		// EntryResources (マスタ登録処理)
		// ============================================================
		class EntryResources : Entry {
			public string path;
			public EntryResources(Type listType, string path) : base(listType) {
				this.path = path;
			}
			public override Loader CreateLoader() {
				return new _Loader(this);
			}
			public class _Loader : Loader {
				EntryResources m_entry;
				string m_text;
				public _Loader(EntryResources entry) {
					m_entry = entry;
				}
				public override IEnumerator Prepare() {
					// The text is copied out before UnloadAsset so the asset can be released at
					// once; this Prepare completes in a single step.
					var text = Resources.Load(m_entry.path, typeof(TextAsset)) as TextAsset;
					m_text = text.text;
					Resources.UnloadAsset(text);
					yield break;
				}
				public override object Load() {
					// Resource files hold the bare JSON list, which is deserialized straight into
					// listType with no decryption and no response wrapper.
					return Serializer.jsonSerializer.Deserialize(m_entry.listType, m_text, null);
				}
			}
		}



	}
}
