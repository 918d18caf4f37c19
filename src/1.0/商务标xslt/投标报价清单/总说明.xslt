<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/*">
    <html>
      <head>
        <title>总说明</title>
      </head>
      <body>
        <h2>总说明</h2>
        <p><xsl:value-of select="总说明"/></p>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
