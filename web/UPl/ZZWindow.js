function llViewer(printer, uid, file)
{
	window.open('PrintableDocument.ashx?Txt_UID_CODE=' + uid + '&Txt_FileURL=' + file);
}
