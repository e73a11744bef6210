public enum YakSkinItemClass {PlayerHair, PlayerSkin, YakBones, YakFur, PlayerHat, PlayerFace, YakNeck, YakBack}
