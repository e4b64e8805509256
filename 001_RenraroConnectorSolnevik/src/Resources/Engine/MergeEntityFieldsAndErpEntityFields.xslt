<?xml version="1.0" encoding="utf-8"?>
<!-- The ERP's fields, then the Renraro fields whose Name the ERP lacks. The ERP's Error stays. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="/Sources">
    <xsl:variable name="erpFields" select="Source[1]/Response/Result/Field"/>
    <Response>
      <Result>
        <xsl:copy-of select="$erpFields"/>
        <xsl:copy-of select="Source[2]/Response/Result/Field[not(Name = $erpFields/Name)]"/>
      </Result>
      <xsl:copy-of select="Source[1]/Response/Error"/>
    </Response>
  </xsl:template>
</xsl:stylesheet>
