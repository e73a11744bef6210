public enum Mountain {Tutorial, Annapurna, Kailash, Everest}
