public enum FX {Button_1, Button_2, Button_3}
