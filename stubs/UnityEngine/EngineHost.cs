// Stand-in for the Unity engine (UnityEngine): EngineHost, the frame loop and controls that host/ and tests/ drive.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        static double fixedAccum;
        public static bool QuitRequested { get; internal set; }

        // 丢弃场景（不发消息），清空缓存、输入、退出标记，时间复位
        public static void Reset()
        {
            Scene.Clear();
            Resources.Reset();
            PlayerPrefs.Reset();
            Input.Reset();
            Physics.Reset();
            QuitRequested = false;
            Time.timeScale = 1f;
            Time.timeD = Time.unscaledTimeD = fixedAccum = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
        }

        public static void Step(float dt = 0.02f)
        {
            double real = Math.Round((double)dt, 6), scaled = real * Time.timeScale;
            Time.frameCount++;
            Time.unscaledDeltaTime = (float)real;
            Time.deltaTime = (float)scaled;
            Time.unscaledTimeD += real;
            Time.timeD += scaled;
            Scene.StartPending();
            fixedAccum += scaled;
            // At most ten FixedUpdate steps run per frame; Unity instead limits catch-up with
            // Time.maximumDeltaTime.
            for (int n = 0; fixedAccum + 1e-6 >= Time.fixedDeltaTime && n < 10; n++)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Scene.Broadcast("FixedUpdate");
                Physics.Step();
                Time.deltaTime = (float)scaled;
            }
            if (fixedAccum > Time.fixedDeltaTime) fixedAccum = 0;
            // Only Update is broadcast after the fixed steps and no LateUpdate is sent here, while
            // Unity calls LateUpdate on every frame after Update.
            Scene.Broadcast("Update");
            Scene.RunCoroutines();
            Scene.RunInvokes();
            foreach (var go in Scene.all.ToArray())
                foreach (var c in go.comps.ToArray())
                    if (c is Text t && t.dirty && t.isActiveAndEnabled && go.Live) t.Rebuild();
            Scene.ProcessDestroys();
        }

        public static void Run(float seconds)
        {
            for (double t = 0; t < seconds - 1e-6; t += 0.02) Step(0.02f);
        }

        static string Path(Transform t)
        {
            string p = t.name;
            for (var x = t.parent; x != null; x = x.parent) p = x.name + "/" + p;
            return p;
        }

        static System.Collections.Generic.IEnumerable<GameObject> Tree()
        {
            foreach (var root in Scene.all.Where(g => g.transform.parent == null && g.Live).ToArray())
                foreach (var t in root.GetComponentsInChildren<Transform>()) yield return t.gameObject;
        }

        // 点击路径以 pathSuffix 结尾的第一个可用按钮或开关
        public static bool Click(string pathSuffix)
        {
            foreach (var go in Tree())
            {
                string p = Path(go.transform);
                if (p != pathSuffix && !p.EndsWith("/" + pathSuffix)) continue;
                var b = go.GetComponent<Button>();
                if (b != null && b.interactable && b.isActiveAndEnabled) { b.onClick.Invoke(); return true; }
                var tg = go.GetComponent<Toggle>();
                if (tg != null && tg.interactable && tg.isActiveAndEnabled) { tg.isOn = !tg.isOn; return true; }
            }
            return false;
        }

        // 按下、移动、松开各一帧
        public static void Drag(Vector2 from, Vector2 to)
        {
            Input.mousePosition = from; Input.down = Input.held = true;
            Step();
            Input.down = false; Input.mousePosition = to;
            Step();
            Input.up = true; Input.held = false;
            Step();
            Input.up = false;
        }

        public static string Dump(Transform root)
        {
            var sb = new StringBuilder();
            if (root != null && root.gameObject.activeInHierarchy) Dump(root, 0, sb);
            return sb.ToString();
        }

        static void Dump(Transform t, int depth, StringBuilder sb)
        {
            var go = t.gameObject;
            sb.Append(' ', depth * 2).Append(go.name);
            var text = go.GetComponent<Text>();
            if (text != null) sb.Append(" \"").Append(text.text).Append('"');
            var tg = go.GetComponent<Toggle>();
            if (tg != null) sb.Append(tg.isOn ? " [on]" : " [off]");
            var b = go.GetComponent<Button>();
            if (b != null && !b.interactable) sb.Append(" (disabled)");
            var img = go.GetComponent<Image>();
            if (img != null && img.fillAmount < 1) sb.Append(" fill=").Append(img.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            sb.Append('\n');
            foreach (var c in t.children) if (c.gameObject.activeSelf) Dump(c, depth + 1, sb);
        }
    }
}
