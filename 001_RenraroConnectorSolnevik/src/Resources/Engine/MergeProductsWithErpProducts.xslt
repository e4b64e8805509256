<?xml version="1.0" encoding="utf-8"?>
<!-- Each ERP product keeps its elements and takes the Renraro fields of the product with its Id;
     a Renraro field replaces an ERP field of the same name. The ERP's Error stays. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="/Sources">
    <xsl:variable name="renraroProducts" select="Source[2]/Response/Result/Product"/>
    <Response>
      <Result>
        <xsl:for-each select="Source[1]/Response/Result/Product">
          <xsl:variable name="renraroFields" select="$renraroProducts[Id = current()/Id][1]/*[not(self::Id)]"/>
          <Product>
            <xsl:for-each select="*">
              <xsl:if test="not($renraroFields[name() = name(current())])">
                <xsl:copy-of select="."/>
              </xsl:if>
            </xsl:for-each>
            <xsl:copy-of select="$renraroFields"/>
          </Product>
        </xsl:for-each>
      </Result>
      <xsl:copy-of select="Source[1]/Response/Error"/>
    </Response>
  </xsl:template>
</xsl:stylesheet>
