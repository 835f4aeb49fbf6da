// Stand-in for the sprite-packer asset's enums that src/SpAtlas.cs and src/SpSource.cs refer to.

public enum SpPadStyle { Transparent }

public enum SpFlag { JustCreated }
