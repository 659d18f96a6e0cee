/*
 * View model for the visitor avatar screen. It lists the playable visitors fetched from the server
 * and tracks the chosen model, cloth color and skin color. It drives three spinners. The
 * constructor builds one icon view model and one tinted material per possible skin and cloth
 * variation; UpdateColors enables and colors those icons for the selected model. LoadModel
 * detaches the icon materials, builds the 3D visitor asynchronously, reattaches the materials on
 * success and hands the visitor to OnSetVisitorModel. The spinners and OnSetVisitorModel must be
 * assigned before LoadAvatars, LoadModel or the color handlers run.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Core;
using President;
using President.Models;
using President.Models.Defs;
using Object = UnityEngine.Object;

namespace President.ViewModels {
    public class VisitorSettingViewModel : ViewModel {
        /// <summary>
        /// Page size used by GoBack/GoNext for the skin and cloth spinners. It is also the number
        /// of color icons assumed visible at once.
        /// </summary>
        private const int MAX_VISIBLE_COLORS = 4;
        /// <summary>
        /// Distance from the current avatar beyond which avatars already viewed lose their new flag
        /// in OnSwitchAvatar.
        /// </summary>
        private const int VISIBLE_AVATARS = 6;
        
        public Command OnClose;
        public Command OnNext;
        public Action<Grid.Visitor> OnSetVisitorModel;
        public Spinner AvatarSpinner;
        public Spinner ClothColorSpinner;
        public Spinner SkinColorSpinner;

        /// <summary>
        /// Receives the YieldInstruction returned by the visitor list request, so the owner can run
        /// or wait on it.
        /// </summary>
        public event Action<YieldInstruction> OnAsyncOperation;
        
        private readonly string SHADER_NAME = "Unlit/Transparent Color";
        /// <summary>
        /// Checked in the LoadAvatars callback so a response that arrives after Dispose does not
        /// fill the list.
        /// </summary>
        private bool m_isDisposed = false;
        private bool m_avatarsLoaded = false;
        private int m_selectedModelId;
        private int m_selectedColorIndex;
        private int m_selectedSkinColorIndex;
        /// <summary>
        /// Index into visitorAvatars and the avatar spinner for the avatar being shown.
        /// </summary>
        private int m_selectedSpinIndex = 0;
        /// <summary>
        /// First visible position of the cloth spinner. The matching maximum is set by UpdateColors
        /// from the model's palette size.
        /// </summary>
        private int m_selectedClothSpinIndex = 0;
        private int m_maxClothSpinIndex;
        private int m_selectedSkinSpinIndex = 0;
        private int m_maxSkinSpinIndex;
        private bool m_enableClose = false;
        private List<int> m_showVisitorIds = new List<int>();
        private List<VisitorAvatarViewModel> m_visitorAvatars = new List<VisitorAvatarViewModel>();
        
        /// <summary>
        /// A 1x1 white texture shared by every icon material, so each icon's color comes only from
        /// the material's _Color tint.
        /// </summary>
        private Texture2D k_defaultIconTexture;
        private List<ColorSelectViewModel> m_skinIconViewModels = new List<ColorSelectViewModel>();
        private List<ColorSelectViewModel> m_clothIconViewModels = new List<ColorSelectViewModel>();

        /// <summary>
        /// Kept in parallel with the icon view model lists, index for index. The materials stay
        /// here while icons are detached so AttachMaterials can restore them.
        /// </summary>
        private List<Material> m_skinIconMaterials = new List<Material>();
        private List<Material> m_clothIconMaterials = new List<Material>();

        #region Propryeties

        public bool avatarsLoaded {
            get { return m_avatarsLoaded; }
        }

        public int selectedModelId {
            get { return m_selectedModelId; }
        }

        public int selectedColorIndex {
            get { return m_selectedColorIndex; }
        }

        public int selectedSkinColorIndex {
            get { return m_selectedSkinColorIndex; }
        }

        public int selectedSpinIndex {
            get { return m_selectedSpinIndex; }
        }

        public int selectedClothSpinIndex {
            get { return m_selectedClothSpinIndex; }
        }

        public int selectedSkinSpinIndex {
            get { return m_selectedSkinSpinIndex; }
        }

        public bool enableNextAvatar {
            get {
                if (AvatarSpinner == null) return false;
                return m_selectedSpinIndex < AvatarSpinner.GetItemCount() - 1;
            }
        }

        public bool enableBackAvatar {
            get { 
                if (AvatarSpinner == null) return false;
                return m_selectedSpinIndex > 0;
            }
        }

        /// <summary>
        /// Example: 7 skin colors gives m_maxSkinSpinIndex 4, so Next stays enabled until the
        /// spinner reaches position 3.
        /// </summary>
        public bool enableNextSkin {
            get { 
                if (SkinColorSpinner == null) return false;
                return m_selectedSkinSpinIndex < m_maxSkinSpinIndex - 1; 
            }
        }

        public bool enableBackSkin {
            get { 
                if (SkinColorSpinner == null) return false;
                return m_selectedSkinSpinIndex > 0;                 
            }
        }

        public bool enableNextCloth {
            get { 
                if (ClothColorSpinner == null) return false;
                return m_selectedClothSpinIndex < m_maxClothSpinIndex - 1; 
            }
        }

        public bool enableBackCloth {
            get { 
                if (ClothColorSpinner == null) return false;
                return m_selectedClothSpinIndex > 0; 
            }
        }

        public bool loading { get; set; }

        public bool isCloseEnabled {
            get { return m_enableClose; }
        }

        public List<VisitorAvatarViewModel> visitorAvatars {
            get { return m_visitorAvatars; }
        }

        public List<ColorSelectViewModel> skinIcons {
            get { return m_skinIconViewModels; }
        }

        public List<ColorSelectViewModel> clothIcons {
            get { return m_clothIconViewModels; }
        }
        #endregion

        /// <summary>
        /// The initial model and color indices come from the logged-in user's passport, so
        /// Session.current.user must be set. Every icon starts disabled until UpdateColors enables
        /// the ones the model's palette has.
        /// </summary>
        public VisitorSettingViewModel(bool enableClose = false) {
            // 選択中のモデルやアイコンを保存しておく
            m_selectedModelId = Session.current.user.passport.passportId;
            m_selectedColorIndex = Session.current.user.passport.variationNum;
            m_selectedSkinColorIndex = Session.current.user.passport.skinVariationNum;

            m_enableClose = enableClose;
            SetDirty();

            k_defaultIconTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            k_defaultIconTexture.SetPixel(0, 0, Color.white);
            k_defaultIconTexture.Apply();

            // The global maximum variation count fixes the icon count. Models with fewer colors
            // get their extra icons disabled later.
            for (int i = 0; i < VisitorPassportDef.MaxSkinVariationNum(); i++) {
                ColorSelectViewModel iconViewModel = new ColorSelectViewModel(this, i, ColorSelectViewModel.ColorType.SKIN);
                iconViewModel.isEnabled = false;
                iconViewModel.OnSelectIcon = OnSelectIconSkin;
                m_skinIconViewModels.Add(iconViewModel);
                m_skinIconMaterials.Add(GenerateMaterial());
            }

            for (int i = 0; i < VisitorPassportDef.MaxClothVariationNum(); i++) {
                ColorSelectViewModel iconViewModel = new ColorSelectViewModel(this, i, ColorSelectViewModel.ColorType.CLOTH);
                iconViewModel.isEnabled = false;
                iconViewModel.OnSelectIcon = OnSelectIcon;
                m_clothIconViewModels.Add(iconViewModel);
                m_clothIconMaterials.Add(GenerateMaterial());
            }
        }

        public override void Dispose() {
            base.Dispose();
            m_isDisposed = true;
        }

        /// <summary>
        /// Does nothing when the model is unchanged unless force is set. A reload refreshes all
        /// icons for the new model's palettes.
        /// </summary>
        public void SetPallet(int typeIndex, bool force = false) {
            if (m_selectedModelId == typeIndex && !force) return;
            m_selectedModelId = typeIndex;
            LoadModel(m_selectedModelId, m_selectedColorIndex, m_selectedSkinColorIndex, true);
        }

        // アイコンのマテリアルを切り離す
        private void DetachMaterials() {
            foreach (var model in m_skinIconViewModels) {
                model.iconMaterial = null;
            }
            foreach (var model in m_clothIconViewModels) {
                model.iconMaterial = null;
            }
            UpdateColors();
        }

        // アイコンのマテリアルを（再）アタッチする
        private void AttachMaterials() {
            for (int i = 0; i < m_skinIconViewModels.Count; i++) {
                m_skinIconViewModels[i].iconMaterial = m_skinIconMaterials[i];
            }
            
            for (int i = 0; i < m_clothIconViewModels.Count; i++) {
                m_clothIconViewModels[i].iconMaterial = m_clothIconMaterials[i];
            }
            UpdateColors();
        }

        private Material GenerateMaterial() {
            var material = new Material(Shader.Find(SHADER_NAME));
            material.mainTexture = k_defaultIconTexture;
            return material;
        }
        
        // アバター情報のロード
        public void LoadAvatars() {
            // Enabled icons are redrawn before the request goes out, and again once the list has
            // been built.
            RefreshColors();
            OnAsyncOperation.SafeInvoke(Singleton<HttpManager>.Current.VisitorList((UserVisitorMinListModel model) => {
                if (!m_isDisposed) {
                    // idx counts only the avatars actually added. It therefore matches positions
                    // in visitorAvatars and the avatar spinner, not in the server list.
                    int idx = 0;
                    bool first = true;
                    foreach (var visitor in model.visitors) {
                        VisitorPassportDef visitorDef = Def<VisitorPassportDef>.Get(visitor.passportId);
                        // ロードされたビジター情報のうち、プレイヤーの操作キャラクター選択肢に出るものだけ追加する
                        if (!visitorDef.isPlayable) continue;
                        var vm = new VisitorAvatarViewModel(visitorDef.id);
                        vm.LoadVisitor();
                        vm.selectedColorIndex = visitorDef.defaultClothColor;
                        vm.selectedSkinColorIndex = visitorDef.defaultSkinColor;
                        vm.isNew = visitor.isNew;
                        // Only the first avatar that matches the current model gets the passport's
                        // colors and the spinner position. Other avatars keep their definition's
                        // default colors.
                        if (visitorDef.id == m_selectedModelId) {
                            if (first) {
                                AvatarSpinner.ScrollTo(idx, true);
                                m_selectedSpinIndex = idx;
                                vm.selectedColorIndex = Session.current.user.passport.variationNum;
                                vm.selectedSkinColorIndex = Session.current.user.passport.skinVariationNum;
                                // The passport's skin index is used directly as an index into this
                                // model's skinColors.
                                vm.visitor.SetSkinColor(visitorDef.skinColors[vm.selectedSkinColorIndex].color);
                                vm.visitor.SetClothTexture(VisitorPassportDef.clothTexPath(vm.selectedColorIndex));
                                first = false;
                            }
                        }
                        visitorAvatars.Add(vm);
                        idx++;
                    }
                    m_avatarsLoaded = true;
                    RefreshColors();
                    SetDirty();
                }
            }));
        }

        // 全てのアバター情報が取得済みになっているかどうか判定する
        public bool AllAvatarsLoaded() {
            if (!m_avatarsLoaded) return false;
            bool res = true;
            for (int i = 0; i < visitorAvatars.Count; i++) {
                if (visitorAvatars[i].visitorModel == null) {
                    res = false;
                    break;
                }
            }
            return res;
        }

        // モデルのロード
        public void LoadModel(int modelId, int iconIndex, int skinIconIndex, bool setAllIcon, int timeout = 0) {
            loading = true;
            var def = Def<VisitorPassportDef>.Get(modelId);
            string tex = VisitorPassportDef.clothTexPath(iconIndex);
            if (setAllIcon) {
                DetachMaterials();
            }

            Grid.Visitor.Create(def.modelPath, tex, def.skinColors[skinIconIndex].color, (visitor, holder, hasError) => {
                // Only a successful load reattaches the icon materials. Either outcome passes the
                // visitor to SetVisitorModel and clears loading.
                if (hasError) {
                    SetVisitorModel(visitor);
                } else {
                    if (setAllIcon) {
                        AttachMaterials();
                    }
                    SetVisitorModel(visitor);
                }
            }, timeout = 30);
        }

        private void SetVisitorModel(Grid.Visitor model) {
            // Invoked without a null check, so a handler must be assigned.
            OnSetVisitorModel(model);
            loading = false;
            SetDirty();
        }

        /// <summary>
        /// Restores the colors this avatar last used, then reloads only if its passport ID differs
        /// from the current model.
        /// </summary>
        public void OnChangeAvatar(int index) {
            VisitorAvatarViewModel avatar = visitorAvatars[index];
            int modelId = avatar.passportId;
            m_selectedSpinIndex = index;
            m_selectedColorIndex = avatar.selectedColorIndex;
            m_selectedSkinColorIndex = avatar.selectedSkinColorIndex;
            SetPallet(modelId, false);
        }

        /// <summary>
        /// Example with index 8: avatars at positions 2 and 1 are checked on the near side, and
        /// positions 14 onward on the far side. In each range, viewed avatars lose isNew.
        /// </summary>
        public void OnSwitchAvatar(int index) {
            // 見えている範囲より外のアバターについて、閲覧済みなら新着表示を落とす
            m_visitorAvatars[index].markAsViewed = true;
            var forwardEnd = index - VISIBLE_AVATARS;
            if (forwardEnd >= 0) {
                for (var i = forwardEnd; i > 0; i--) { 
                    if (m_visitorAvatars[i].markAsViewed && m_visitorAvatars[i].isNew) {
                        m_visitorAvatars[i].isNew = false;
                        m_visitorAvatars[i].SetDirty();
                    }
                }
            }
            var backwardEnd = index + VISIBLE_AVATARS;
            for (var i = backwardEnd; i < m_visitorAvatars.Count(); i++) {
                if (m_visitorAvatars[i].markAsViewed && m_visitorAvatars[i].isNew) {
                    m_visitorAvatars[i].isNew = false;
                }
                // Every avatar in the far range is redrawn, not only the ones whose flag changed.
                m_visitorAvatars[i].SetDirty();
            }
        }

        /// <summary>
        /// Keeps the stored spinner position in step with user scrolling, so the enable flags stay
        /// correct.
        /// </summary>
        public void OnScrollSkin(int index) {
            m_selectedSkinSpinIndex = index;
            SetDirty();
        }
        
        public void OnScrollCloth(int index) {
            m_selectedClothSpinIndex = index;
            SetDirty();
        }

        // アイコンが押された際
        private void OnSelectIcon(ColorSelectViewModel model) {
            if (model.colorIndex == m_selectedColorIndex || !m_avatarsLoaded) return;
            Singleton<SoundManager>.Instance.PlaySE("001_tap_ok", -1f, 0f, false);
            m_selectedColorIndex = model.colorIndex;
            m_visitorAvatars[m_selectedSpinIndex].selectedColorIndex = m_selectedColorIndex;
            m_visitorAvatars[m_selectedSpinIndex].visitor.SetClothTexture(VisitorPassportDef.clothTexPath(m_selectedColorIndex));
            
            // 色スピナーのスクロール
            int offset = m_selectedColorIndex - m_selectedClothSpinIndex;
            if (Mathf.Abs(offset) > 3) {
                int correction = offset - (int)(Mathf.Sign(offset) * 3);
                int newIndex = Mathf.Clamp(m_selectedClothSpinIndex + correction, 0, m_maxClothSpinIndex - 1);
                ClothColorSpinner.ScrollTo(newIndex, false);
                m_selectedClothSpinIndex = newIndex;
            }

            // setAllIcon is false, so the icons keep their materials while the model rebuilds.
            LoadModel(m_selectedModelId, m_selectedColorIndex, m_selectedSkinColorIndex, false);
            RefreshColors();
        }

        /// <summary>
        /// Same flow as OnSelectIcon, but for skin. The tint comes from the selected avatar's own
        /// definition.
        /// </summary>
        private void OnSelectIconSkin(ColorSelectViewModel model) {
            if (model.colorIndex == m_selectedSkinColorIndex || !m_avatarsLoaded) return;
            Singleton<SoundManager>.Instance.PlaySE("001_tap_ok", -1f, 0f, false);
            m_selectedSkinColorIndex = model.colorIndex;
            m_visitorAvatars[m_selectedSpinIndex].selectedSkinColorIndex = m_selectedSkinColorIndex;
            VisitorPassportDef visitorDef = Def<VisitorPassportDef>.Get(m_visitorAvatars[m_selectedSpinIndex].passportId);
            m_visitorAvatars[m_selectedSpinIndex].visitor.SetSkinColor(visitorDef.skinColors[m_selectedSkinColorIndex].color);
 
            // 色スピナーのスクロール
            int offset = m_selectedSkinColorIndex - m_selectedSkinSpinIndex;
            if (Mathf.Abs(offset) > 3) {
                int correction = offset - (int)(Mathf.Sign(offset) * 3);
                int newIndex = Mathf.Clamp(m_selectedSkinSpinIndex + correction, 0, m_maxSkinSpinIndex - 1);
                SkinColorSpinner.ScrollTo(newIndex, false);
                m_selectedSkinSpinIndex = newIndex;
            }

            LoadModel(m_selectedModelId, m_selectedColorIndex, m_selectedSkinColorIndex, false);
            RefreshColors();
        }
        
        // 指定のアバターへスクロール
        public void GoToAvatar(int index) {
            // Clamped to the spinner's range, so any index from outside the list is accepted.
            index = Mathf.Clamp(index, 0, AvatarSpinner.GetItemCount()-1);
            AvatarSpinner.ScrollTo(index, false);
            OnChangeAvatar(index);
        }

        // 1つ戻る、そして即座にモデルの読み込みを行う
        public void GoBackAvatar() {
            int index = Mathf.Max(0, m_selectedSpinIndex - 1);
            AvatarSpinner.ScrollTo(index, false);
            OnChangeAvatar(index);
        }

        // 1つ進める、そして即座にモデルの読み込みを行う
        public void GoNextAvatar() {
            int index = Mathf.Min(AvatarSpinner.GetItemCount()-1, m_selectedSpinIndex + 1);
            AvatarSpinner.ScrollTo(index, false);
            OnChangeAvatar(index);
        }

        // 他の肌色候補へスクロールを移動する
        public void GoBackSkin() {
            // Moves the view by one page and leaves the selected color unchanged.
            int index = Mathf.Max(0, m_selectedSkinSpinIndex - MAX_VISIBLE_COLORS);
            SkinColorSpinner.ScrollTo(index, false);
            m_selectedSkinSpinIndex = index;
        }

        // 他の肌色候補へスクロールを移動する
        public void GoNextSkin() {
            int index = Mathf.Min(m_maxSkinSpinIndex - 1, m_selectedSkinSpinIndex + MAX_VISIBLE_COLORS);
            SkinColorSpinner.ScrollTo(index, false);
            m_selectedSkinSpinIndex = index;
        }
        
        // 他の服の色候補へスクロールを移動する
        public void GoBackCloth() {
            int index = Mathf.Max(0, m_selectedClothSpinIndex - MAX_VISIBLE_COLORS);
            ClothColorSpinner.ScrollTo(index, false);
            m_selectedClothSpinIndex = index;
        }

        // 他の服の色候補へスクロールを移動する
        public void GoNextCloth() {
            int index = Mathf.Min(m_maxClothSpinIndex - 1, m_selectedClothSpinIndex + MAX_VISIBLE_COLORS);
            ClothColorSpinner.ScrollTo(index, false);
            m_selectedClothSpinIndex = index;
        }
        
        // 有効な色アイコンを再描画する
        protected void RefreshColors() {
            for (int i = 0; i < m_skinIconViewModels.Count(); i++) {
                if (m_skinIconViewModels[i].isEnabled) {
                    m_skinIconViewModels[i].SetDirty();
                }
            }
            for (int i = 0; i < m_clothIconViewModels.Count(); i++) {
                if (m_clothIconViewModels[i].isEnabled) {
                    m_clothIconViewModels[i].SetDirty();
                }
            }
        }

        /// <summary>
        /// Recomputes spinner limits, scroll positions and icon tints from the selected model's
        /// definition.
        /// </summary>
        protected void UpdateColors() {
            var visitorDef = Def<VisitorPassportDef>.Get(m_selectedModelId);

            // 何種類の服のカラーがあるか
            m_maxClothSpinIndex = Mathf.Max(1, visitorDef.clothColors.Count() - 3);
            m_maxSkinSpinIndex = Mathf.Max(1, visitorDef.skinColors.Count() - 3);

            // 肌色のスクロール
            m_selectedSkinSpinIndex = Mathf.Max(0, m_selectedSkinColorIndex - 3);
            SkinColorSpinner.ScrollTo(m_selectedSkinSpinIndex, true);
            SkinColorSpinner.scrollLimit = m_maxSkinSpinIndex;
            
            // 服の色スクロール
            m_maxClothSpinIndex = Mathf.Max(0, visitorDef.clothColors.Count() - 3);
            m_selectedClothSpinIndex = Mathf.Max(0, m_selectedColorIndex - 3);
            ClothColorSpinner.ScrollTo(m_selectedClothSpinIndex, true);
            ClothColorSpinner.scrollLimit = m_maxClothSpinIndex;
            
            // skinIconsのマテリアルを変更する
            for (int i = 0; i < m_skinIconViewModels.Count(); i++) {
                // Icons past the model's palette are disabled. Each of the rest is tinted with its
                // color through its own material.
                if (i >= visitorDef.skinColors.Count()) {
                    m_skinIconViewModels[i].isEnabled = false;
                    m_skinIconViewModels[i].SetDirty();
                } else {
                    m_skinIconViewModels[i].isEnabled = true;
                    m_skinIconMaterials[i].SetColor("_Color", visitorDef.skinColors[i].color);
                    m_skinIconViewModels[i].SetDirty();
                }
            }

            // clothIconsのマテリアルを変更する
            for (int i = 0; i < m_clothIconViewModels.Count(); i++) {
                if (i >= visitorDef.clothColors.Count()) {
                    m_clothIconViewModels[i].isEnabled = false;
                    m_clothIconViewModels[i].SetDirty();
                } else {
                    m_clothIconViewModels[i].isEnabled = true;
                    m_clothIconMaterials[i].SetColor("_Color", visitorDef.clothColors[i].color);
                    m_clothIconViewModels[i].SetDirty();
                }
            }
        }
    }
}
