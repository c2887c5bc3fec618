// Stand-in for the NGUI user-interface plug-in, which no registry serves: the widgets keep the
// state the scripts set (alpha, depth, fill, text); nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour {
	public float alpha = 1f;
}

public class UITexture : MonoBehaviour {
	public int depth;
}

public class UIButton : MonoBehaviour { }

public class UISprite : MonoBehaviour {
	public float fillAmount = 1f;
}

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class Localization {
	public static Localization instance = new Localization();
	public string currentLanguage = "English";
}
