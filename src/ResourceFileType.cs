// WWWDownloader2 compares DownResInfo.FileType (a FileType) with ResourceFileType.RES: the same enum.
global using ResourceFileType = FileType;
