public enum YakSkinItem {None, Beanie, Goggles, Scarf, Bell, Saddle}
